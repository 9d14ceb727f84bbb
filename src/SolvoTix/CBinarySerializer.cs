/*
 * Turns objects that implement IBinaryStreamable, and lists of them or of ints, into byte arrays
 * and back. Lists are written as an Int32 count followed by each item. The readers read that count
 * first, then create each item with its parameterless constructor and let Deserialize pull its
 * fields. Each type's Serialize and Deserialize must therefore handle the same fields in the same
 * order and sizes. CEnemySerializer and SVector3 show a nested value writing itself into its
 * owner's stream.
 */
using System.IO;
using System.Collections.Generic;
using System;

namespace SolvoTix
{
    public class CBinarySerializer
    {
        /// <summary>
        /// Contract for everything these helpers store: Serialize appends to the writer, and
        /// Deserialize must consume exactly what Serialize appended.
        /// </summary>
        public interface IBinaryStreamable
        {
            void Serialize(BinaryWriter pWriter);
            void Deserialize(BinaryReader pReader);
        }

        #region WritingToFile

        public static byte[] WriteToStream<T>(List<T> pToWrite) where T : IBinaryStreamable
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);

            // The count prefix is what ReadListFromStream<T> reads first; a list of two items
            // becomes four count bytes followed by both items' bytes.
            writer.Write(pToWrite.Count);

            foreach (T item in pToWrite)
            {
                item.Serialize(writer);
            }

            // GetBuffer returns the stream's whole internal array, which can be longer than the
            // written bytes; the readers stop after the counted items, so trailing bytes are
            // ignored.
            return stream.GetBuffer();
        }

        public static byte[] WriteToStream(List<int> pToWrite)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);

            // Example: the list {7, 9} is written as count 2 and then 7 and 9, each a four-byte
            // Int32, twelve bytes of data in all.
            writer.Write(pToWrite.Count);

            foreach (var item in pToWrite)
            {
                writer.Write(item);
            }

            return stream.GetBuffer();
        }

        public static byte[] WriteClassToStream<T>(T pToWrite) where T : IBinaryStreamable
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);

            pToWrite.Serialize(writer);

            return stream.GetBuffer();
        }

        #endregion

        #region ReadingFromFile

        /// <summary>
        /// The count read from the stream sizes the list up front, and items are appended in their
        /// stored order.
        /// </summary>
        public static List<T> ReadListFromStream<T>(byte[] pBytes) where T : IBinaryStreamable, new()
        {
            MemoryStream stream = new MemoryStream(pBytes);
            BinaryReader reader = new BinaryReader(stream);

            int size = reader.ReadInt32();

            List<T> readed = new List<T>(size);
            for (int i = 0; i < size; i++)
            {
                T newItem = new T();
                newItem.Deserialize(reader);

                readed.Add(newItem);
            }

            return readed;
        }

        /// <summary>
        /// There is no count prefix, so the bytes must come from WriteClassToStream and hold
        /// exactly one object.
        /// </summary>
        public static T ReadClassFromStream<T>(byte[] pBytes) where T : IBinaryStreamable, new()
        {
            MemoryStream stream = new MemoryStream(pBytes);
            BinaryReader reader = new BinaryReader(stream);

            T newItem = new T();
            newItem.Deserialize(reader);

            return newItem;
        }

        /// <summary>
        /// Reads the format of WriteToStream(List&lt;int&gt;): a count, then that many Int32
        /// values.
        /// </summary>
        public static List<int> ReadListFromStream(byte[] pBytes)
        {
            MemoryStream stream = new MemoryStream(pBytes);
            BinaryReader reader = new BinaryReader(stream);

            int size = reader.ReadInt32();

            List<int> readed = new List<int>(size);
            for (int i = 0; i < size; i++)
            {
                readed.Add(reader.ReadInt32());
            }

            return readed;
        }

        #endregion

        #region TestClasses

        public class CEnemySerializer : IBinaryStreamable
        {
            public int x = 5;
            public SVector3 v = new SVector3(5, 4, 6);

            #region IBinaryStreamable

            public void Serialize(BinaryWriter pWriter)
            {
                pWriter.Write(x);
                // The vector writes its three floats straight after x, and Deserialize reads them
                // back through GetFromStream in the same x, y, z order.
                v.Serialize(pWriter);
            }

            public void Deserialize(BinaryReader pReader)
            {
                x = pReader.ReadInt32();
                v = SVector3.GetFromStream(pReader);
            }

            #endregion
        }

        public struct SVector3 : IBinaryStreamable
        {
            public float x;
            public float y;
            public float z;

            public SVector3(float pX, float pY, float pZ)
            {
                x = pX;
                y = pY;
                z = pZ;
            }

            public SVector3(UnityEngine.Vector3 pVector)
            {
                x = pVector.x;
                y = pVector.y;
                z = pVector.z;
            }

            public UnityEngine.Vector3 Vector3
            {
                get { return new UnityEngine.Vector3(x, y, z); }
            }

            #region IBinaryStreamable

            public void Serialize(BinaryWriter pWhere)
            {
                pWhere.Write(x);
                pWhere.Write(y);
                pWhere.Write(z);
            }

            public void Deserialize(BinaryReader pReader)
            {
                x = pReader.ReadSingle();
                y = pReader.ReadSingle();
                z = pReader.ReadSingle();
            }

            /// <summary>
            /// C# evaluates arguments left to right, so the three ReadSingle calls fill x, y and z
            /// in the order Serialize wrote them.
            /// </summary>
            public static SVector3 GetFromStream(BinaryReader pReader)
            {
                return new SVector3(pReader.ReadSingle(), pReader.ReadSingle(), pReader.ReadSingle());
            }

            #endregion
        }

        #endregion
    }
}
