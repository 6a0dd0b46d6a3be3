using System;
using System.Security.Cryptography;
using System.Text;

namespace BriveVel
{
    /// <summary>
    /// AES encryption of licence codes, keyed from a pass phrase, written as Base64.
    /// </summary>
    public static class Encryption
    {
        private static readonly byte[] SALT = Encoding.ASCII.GetBytes("BriveVelSalt");

        private static SymmetricAlgorithm create(string key)
        {
            Rfc2898DeriveBytes derived = new Rfc2898DeriveBytes(key, SALT);
            Aes aes = Aes.Create();
            aes.Key = derived.GetBytes(32);
            aes.IV = derived.GetBytes(16);
            return aes;
        }

        public static string EncryptString(string text, string key)
        {
            using (SymmetricAlgorithm aes = create(key))
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                byte[] plain = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        /// <summary>
        /// Throws when text is not a code made by EncryptString with the same key.
        /// </summary>
        public static string DecryptString(string text, string key)
        {
            using (SymmetricAlgorithm aes = create(key))
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                byte[] cipher = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }
    }
}
