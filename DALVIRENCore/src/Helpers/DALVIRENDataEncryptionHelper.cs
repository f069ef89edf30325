/*
 * Both methods build a fresh Aes from CreateAes with the same key and IV, so DecryptAes reverses
 * EncryptAes and no cipher object is shared between calls.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace DALVIREN.Core.Helpers
{
    /// <summary>
    /// Encrypts the values kept in secure storage: AES-128 CBC with PKCS7 padding over the UTF-8
    /// text, stored as Base64.
    /// </summary>
    public static class DALVIRENDataEncryptionHelper
    {
        /// <summary>
        /// The key and IV must each be 16 bytes to fit the 128-bit KeySize and the AES block size;
        /// the same bytes serve every call.
        /// </summary>
        static readonly byte[] KeyBytes = Encoding.UTF8.GetBytes("KEY_PLACEHOLDER_");
        static readonly byte[] IVBytes = Encoding.UTF8.GetBytes("IV_PLACEHOLDER__");

        public static string EncryptAes(string plainText)
        {
            using (var aes = CreateAes())
            using (var encryptor = aes.CreateEncryptor())
            {
                // Null is encrypted as empty text; with PKCS7 this still yields one full 16-byte
                // block, which is 24 Base64 characters.
                var plainBytes = Encoding.UTF8.GetBytes(plainText ?? string.Empty);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plainBytes, 0, plainBytes.Length));
            }
        }

        public static string DecryptAes(string cipherText)
        {
            using (var aes = CreateAes())
            using (var decryptor = aes.CreateDecryptor())
            {
                // Text that is not valid Base64 throws FormatException here. A wrong key or
                // damaged cipher typically fails the padding check with CryptographicException.
                // Neither exception is caught.
                var cipherBytes = Convert.FromBase64String(cipherText);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipherBytes, 0, cipherBytes.Length));
            }
        }

        static Aes CreateAes()
        {
            var aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.KeySize = 128;
            aes.Key = KeyBytes;
            aes.IV = IVBytes;
            return aes;
        }
    }
}
