/*
 * EncryptData pads the text with spaces itself, encrypts it with a fresh Aes from CreateAes, and
 * writes two hex digits per byte. DecryptData reads the hex pairs back, decrypts them and strips
 * the trailing spaces. The padding is done by hand because PaddingMode.None accepts only whole
 * 16-byte blocks. Instance creates one shared object on its first call.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using DALVIREN.Core.Interface;

namespace DALVIREN.Core.Helpers
{
    /// <summary>
    /// AES-128 CBC without padding: the UTF-8 text is right-padded with spaces to a whole number
    /// of 16-byte blocks (1 to 16 spaces) and the cipher is returned as lower-case hex.
    /// </summary>
    public class SecurityManager : ISecurity
    {
        static SecurityManager instance;
        /// <summary>
        /// The key and IV must be 16 bytes to fit the 128-bit KeySize and the AES block size.
        /// </summary>
        readonly byte[] KeyBytes = Encoding.UTF8.GetBytes("KEY_PLACEHOLDER_");
        readonly byte[] IVBytes = Encoding.UTF8.GetBytes("IV_PLACEHOLDER__");

        private SecurityManager()
        {
        }

        public static SecurityManager Instance()
        {
            if (instance == null)
            {
                instance = new SecurityManager();
            }
            return instance;
        }

        public string EncryptData(string json)
        {
            var plainBytes = Encoding.UTF8.GetBytes(json ?? string.Empty);
            // The length always grows to the next whole block: 20 bytes become 32 with 12 spaces,
            // 16 bytes become 32 with 16 spaces, and empty text becomes 16 spaces.
            var paddedBytes = new byte[plainBytes.Length + 16 - (plainBytes.Length % 16)];
            for (int i = plainBytes.Length; i < paddedBytes.Length; i++)
            {
                paddedBytes[i] = (byte)' ';
            }
            Buffer.BlockCopy(plainBytes, 0, paddedBytes, 0, plainBytes.Length);
            using (var aes = CreateAes())
            using (var encryptor = aes.CreateEncryptor())
            {
                var cipherBytes = encryptor.TransformFinalBlock(paddedBytes, 0, paddedBytes.Length);
                var hex = new StringBuilder(cipherBytes.Length * 2);
                foreach (byte b in cipherBytes)
                {
                    hex.AppendFormat("{0:x2}", b);
                }
                return hex.ToString();
            }
        }

        public string DecryptData(string cipherText)
        {
            // Each pair of hex characters gives one byte. An odd last character is ignored, and
            // non-hex pairs throw FormatException.
            var cipherBytes = new byte[cipherText.Length / 2];
            for (int i = 0; i < cipherBytes.Length; i++)
            {
                cipherBytes[i] = Convert.ToByte(cipherText.Substring(i * 2, 2), 16);
            }
            using (var aes = CreateAes())
            using (var decryptor = aes.CreateDecryptor())
            {
                var plainBytes = decryptor.TransformFinalBlock(cipherBytes, 0, cipherBytes.Length);
                // TrimEnd strips every trailing space, including any that belonged to the original
                // text, so "ab " comes back as "ab".
                return Encoding.UTF8.GetString(plainBytes).TrimEnd(' ');
            }
        }

        Aes CreateAes()
        {
            var aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.None;
            aes.KeySize = 128;
            aes.Key = KeyBytes;
            aes.IV = IVBytes;
            return aes;
        }
    }
}
