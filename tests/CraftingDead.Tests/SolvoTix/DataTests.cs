using System.Collections.Generic;
using SolvoTix;
using Xunit;

namespace CraftingDead.Tests.SolvoTix
{
    public class DataTests : EngineTest
    {
        [Fact]
        public void CryptDecryptsWhatItEncrypted()
        {
            const string key = "0123456789abcdef", iv = "fedcba9876543210";
            string crypted = CCrypt.GetCrypted("secret text", key, iv);
            Assert.NotEqual("secret text", crypted);
            // Decrypting with the same key and IV must give back the input, and the crypted text
            // must differ from it.
            Assert.Equal("secret text", CCrypt.GetDecrypted(crypted, key, iv));
        }

        [Fact]
        public void BinarySerializerReadsBackListsAndClasses()
        {
            var enemies = new List<CBinarySerializer.CEnemySerializer>
            {
                new CBinarySerializer.CEnemySerializer { x = 1, v = new CBinarySerializer.SVector3(1, 2, 3) },
                new CBinarySerializer.CEnemySerializer { x = 7 }
            };
            var read = CBinarySerializer.ReadListFromStream<CBinarySerializer.CEnemySerializer>(CBinarySerializer.WriteToStream(enemies));
            Assert.Equal(new[] { 1, 7 }, read.ConvertAll(e => e.x));
            Assert.Equal(3f, read[0].v.z);
            // The second enemy sets no v, so 6 comes from the class's own default, and the round
            // trip must keep it.
            Assert.Equal(6f, read[1].v.z);

            // Lists of plain ints go through the same stream format as classes.
            Assert.Equal(new List<int> { 4, -2, 9 }, CBinarySerializer.ReadListFromStream(CBinarySerializer.WriteToStream(new List<int> { 4, -2, 9 })));
            Assert.Equal(7, CBinarySerializer.ReadClassFromStream<CBinarySerializer.CEnemySerializer>(CBinarySerializer.WriteClassToStream(enemies[1])).x);
        }
    }
}
