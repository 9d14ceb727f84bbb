/*
 * Encrypts and decrypts strings with Rijndael in CBC mode with ISO 10126 padding, and carries the
 * ciphertext as Base64 text. The string-key overloads turn the key and IV into ASCII bytes and
 * pass them to the byte-array overloads. A round trip needs the same key, IV, mode and padding on
 * both sides. Encryption lets errors propagate, while decryption catches every exception, logs it
 * through CDebug and returns null.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

using UnityEngine;

namespace SolvoTix
{
    public static class CCrypt
    {
        #region Public methods
        public static string GetCrypted(string str, string pKey, string pIv)
        {
            var enc8 = Encoding.ASCII;
            // ASCII gives one byte per character and replaces non-ASCII characters with '?'. The
            // key must therefore be 16, 24 or 32 characters, and the IV 16, to match the default
            // 128-bit block.
            var rijnKey = enc8.GetBytes(pKey);
            var rijnIV = enc8.GetBytes(pIv);

            return GetCrypted(str, rijnKey, rijnIV);
        }

        public static string GetCrypted(string str, byte[] rijnKey, byte[] rijnIV)
        {
            string crypted;

            var rijn = new RijndaelManaged();
            rijn.Mode = CipherMode.CBC;
            rijn.Padding = PaddingMode.ISO10126;

            using (var memoryStream = new MemoryStream())
            {
                using (var encryptor = rijn.CreateEncryptor(rijnKey, rijnIV))
                {
                    using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                    {
                        // StreamWriter encodes the text as UTF-8 without a byte order mark.
                        // Closing it also closes the CryptoStream, which writes the final padded
                        // block.
                        using (var streamWriter = new StreamWriter(cryptoStream))
                        {
                            streamWriter.Write(str);
                            streamWriter.Close();
                        }
                        cryptoStream.Close();
                    }
                }
                // ToArray still works after the MemoryStream has been closed by the writer chain.
                crypted = Convert.ToBase64String(memoryStream.ToArray());
                memoryStream.Close();
            }
            rijn.Clear();
            rijn = null;

            return crypted;
        }

        public static string GetDecrypted(string data, string pKey, string pIv)
        {
            var enc8 = Encoding.ASCII;
            var rijnKey = enc8.GetBytes(pKey);
            var rijnIV = enc8.GetBytes(pIv);

            return GetDecrypted(data, rijnKey, rijnIV);
        }

        public static string GetDecrypted(string data, byte[] rijnKey, byte[] rijnIV)
        {
            try
            {
                string decrypted;

                var rijn = new RijndaelManaged();
                rijn.Mode = CipherMode.CBC;
                rijn.Padding = PaddingMode.ISO10126;

                var encrypted = Convert.FromBase64String(data);

                var decryptor = rijn.CreateDecryptor(rijnKey, rijnIV);
                using (var memoryStream = new MemoryStream(encrypted))
                {
                    using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                    {
                        // StreamReader decodes the plaintext as UTF-8, which matches the encoding
                        // the writer used.
                        using (var streamReader = new StreamReader(cryptoStream))
                        {
                            decrypted = streamReader.ReadToEnd();
                            streamReader.Close();
                        }
                        cryptoStream.Close();
                    }

                    memoryStream.Close();
                }
                decryptor = null;
                encrypted = null;
                rijn = null;

                // The decryptor has already removed the ISO 10126 padding, so this trims only NUL
                // characters that were part of the decrypted text.
                return decrypted.TrimEnd((Char)0);
            }
            catch (Exception e)
            {
                // Invalid Base64, a key or IV of unsupported length, or a padding error all end
                // here. Callers must handle the null result.
                CDebug.LogError("CCrypt.GetDecrypted ERROR\n" + e.Message);
                return null;
            }
        }
        #endregion
    }
}
