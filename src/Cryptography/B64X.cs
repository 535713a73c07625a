/*
 * Reversible XOR cipher whose output is carried as Base64 text. Encrypt and Decrypt take the key
 * as a UTF-8 string, while Encode and Decode use this instance's random Key. All four go through
 * one private XOR routine, and because XOR with the same key bytes undoes itself, that routine
 * serves both directions.
 */
using System;
using System.Text;

namespace Cryptography
{
    public class B64X : ICrypto
    {
        /// <summary>
        /// Sixteen random bytes chosen when the instance is created, so text from Encode can only
        /// be read back by Decode on the same instance.
        /// </summary>
        public byte[] Key = Guid.NewGuid().ToByteArray();

        public B64X() { }

        public string Encode(string value)
        {
            return Convert.ToBase64String(Encode(Encoding.UTF8.GetBytes(value), Key));
        }

        public string Decode(string value)
        {
            return Encoding.UTF8.GetString(Encode(Convert.FromBase64String(value), Key));
        }

        public string Encrypt(string value, string key)
        {
            return Convert.ToBase64String(Encode(Encoding.UTF8.GetBytes(value), Encoding.UTF8.GetBytes(key)));
        }

        public string Decrypt(string value, string key)
        {
            return Encoding.UTF8.GetString(Encode(Convert.FromBase64String(value), Encoding.UTF8.GetBytes(key)));
        }

        /// <summary>
        /// Applies the key cyclically and overwrites the given array in place. With 5 bytes and a
        /// 3-byte key, the key indices run 0,1,2,0,1. The key needs at least one byte, since key[j]
        /// is read for every input byte.
        /// </summary>
        byte[] Encode(byte[] bytes, byte[] key)
        {
            int j = 0;

            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] ^= key[j];
                if (++j == key.Length)
                    j = 0;
            }

            return bytes;
        }
    }
}
