/*
 * Encrypts a string with 128-bit Rijndael in CBC mode, using key and IV fields fixed at
 * construction. It writes the ciphertext as lowercase hex to the logger, then hands that hex to
 * DecryptData. DecryptData converts the hex back to bytes, decrypts with the same key and IV, and
 * logs the UTF-8 result. Cipher padding is off, so EncryptData pads with spaces itself. Results
 * reach only the log; EncryptData returns an empty string.
 */
using DALVIREN.Core.Helpers;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
namespace DALVIREN.Core.Services
{
    public class DummySecurityManager
    {
        protected RijndaelManaged myRijndael;
        /// <summary>
        /// Both methods read these two fields, so encryption and decryption always share the same
        /// key and IV.
        /// </summary>
        byte[] KeyArrBytes32Value = Encoding.UTF8.GetBytes("KEY_PLACEHOLDER_");
        byte[] IVBytes16Value = Encoding.UTF8.GetBytes("IV_PLACEHOLDER__");
        public DummySecurityManager()
        {
        }

        public string EncryptData(string plainText, string encryptionPassword)
        {
            string initialText = plainText;
            RijndaelManaged rijndaelManaged = new RijndaelManaged()
            {
                Mode = CipherMode.CBC,
                Padding = PaddingMode.None,
                BlockSize = 128,
                KeySize = 128,
                Key = KeyArrBytes32Value,
                IV = IVBytes16Value
            };
            var rijndael = rijndaelManaged.CreateEncryptor();
            // The arithmetic works in bytes, but PadRight counts chars, so the two agree when
            // every char is one UTF-8 byte. A 20-byte text gains 12 spaces to reach 32. A 16-byte
            // text gains a full block of 16.
            int numBytesNeeded = (16 - ((Encoding.UTF8.GetBytes(initialText).Length) % 16));
            int length = (Encoding.UTF8.GetBytes(initialText).Length) + numBytesNeeded;
            initialText = initialText.PadRight(length, ' ');
            byte[] paddedBytes = Encoding.UTF8.GetBytes(initialText);
            // With PaddingMode.None the input length must be a multiple of 16, and the space
            // padding supplies that.
            byte[] cipherText = rijndael.TransformFinalBlock(paddedBytes, 0, paddedBytes.Length);
            string CipherTextPassword = ByteToHexString(cipherText);
            DALVIREN.Core.Helpers.DALVIRENLoger.Write("Cipher Text :: " + CipherTextPassword, false);
            // This immediately reverses the ciphertext just produced.
            DecryptData(CipherTextPassword);
            return "";
        }
        public void DecryptData(string cipherHex)
        {
            var rijndael = new RijndaelManaged
            {
                Mode = CipherMode.CBC,
                Padding = PaddingMode.None,
                KeySize = 128,
                BlockSize = 128,
            };

            // Convert the hex string to bytes.
            byte[] cipherText = hexStringToByteArray(cipherHex);
            rijndael.Key = KeyArrBytes32Value;
            rijndael.IV = IVBytes16Value;
            // Decrypt the ciphertext.
            byte[] decryptedPassword = rijndael.CreateDecryptor().TransformFinalBlock(cipherText, 0, cipherText.Length);

            // Nothing strips padding, so the decoded string keeps the trailing spaces added during
            // encryption.
            string decryptedString = System.Text.Encoding.UTF8.GetString(decryptedPassword);
            DALVIREN.Core.Helpers.DALVIRENLoger.Write("Plain Text:" + decryptedString, false);
        }
        static byte[] hexStringToByteArray(string str)
        {
            // An empty or odd-length string yields an empty array instead of throwing.
            if (str.Length == 0 || str.Length % 2 != 0)
            {
                return new byte[] { };
            }

            byte[] buf = new byte[str.Length / 2];
            char c;
            for (int i = 0, j = 0; i < buf.Length; i++)
            {
                c = str[j];
                // Each pair of chars forms one byte, high nibble first. Digits map by c-'0',
                // uppercase by c-'A'+10, and lowercase by c-'a'+10. For example, "3f" gives 0x30 |
                // 15 = 63. Other characters are not checked.
                buf[i] = (byte)((c > '9' ? (c > 'Z' ? (c - 'a' + 10) : (c - 'A' + 10)) : (c - '0')) << 4);
                c = str[++j];
                buf[i] |= (byte)(c > '9' ? (c > 'Z' ? (c - 'a' + 10) : (c - 'A' + 10)) : (c - '0'));
                j++;
            }
            return buf;
        }
        public string ByteToHexString(byte[] bytes)
        {
            var hex = new StringBuilder(bytes.Length * 2);

            foreach (byte b in bytes)
            {
                // The x2 format gives two lowercase digits per byte, so 10 becomes "0a", which the
                // decoder's lowercase branch reads back.
                hex.AppendFormat("{0:x2}", b);
            }

            return hex.ToString();

        }
    }
}
