/*
 * Turns text into base64 DES ciphertext and back, with UTF-8 for the characters. Both directions
 * use the same fixed key and IV, so text encrypted here only decrypts with these values. Each call
 * makes its own DES instance and transform and disposes them.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Common
{
    // DES (CBC, PKCS7) of the client's cached text files, stored as base64.
    public static class EncryptUtils
    {
        /// <summary>
        /// DES takes an 8-byte key and IV; each of these strings is 8 ASCII characters.
        /// </summary>
        private static readonly byte[] Key = Encoding.ASCII.GetBytes("Rpg#C1nt");
        private static readonly byte[] IV = Encoding.ASCII.GetBytes("4Ka!9zQe");

        public static string EncryptDES(string text)
        {
            using (var des = DES.Create())
            using (var encryptor = des.CreateEncryptor(Key, IV))
            {
                var bytes = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        public static string DecryptDES(string text)
        {
            using (var des = DES.Create())
            using (var decryptor = des.CreateDecryptor(Key, IV))
            {
                // Text that is not base64 throws FormatException, and bad padding throws
                // CryptographicException; both reach the caller.
                var bytes = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }
    }
}
