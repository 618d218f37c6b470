/*
 * Decrypts a base64 string with AES, deriving the key from a pass phrase and the salt stored in
 * the string, and returns the text read as UTF-8.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace TalnoLor.Logic.Handlers
{
    class csCipherHandler
    {
        private const int keySize = 256;
        private const int iterations = 1000;

        // cipherText: base64 of salt (32 bytes) + IV (16 bytes) + AES-CBC cipher bytes; the key comes from the pass phrase
        internal static string Decrypt(string cipherText, string passPhrase)
        {
            byte[] all = Convert.FromBase64String(cipherText);
            // keySize / 8 gives 32 bytes. That is the salt length here and the key length below,
            // which makes this AES-256.
            byte[] salt = all.Take(keySize / 8).ToArray();
            byte[] iv = all.Skip(keySize / 8).Take(16).ToArray();
            byte[] cipher = all.Skip(keySize / 8 + 16).ToArray();

            // This is PBKDF2 through Rfc2898DeriveBytes with 1000 iterations; this constructor
            // uses HMAC-SHA1.
            using (var password = new Rfc2898DeriveBytes(passPhrase, salt, iterations))
            using (var aes = Aes.Create())
            {
                aes.Key = password.GetBytes(keySize / 8);
                aes.IV = iv;
                using (var decryptor = aes.CreateDecryptor())
                using (var stream = new CryptoStream(new MemoryStream(cipher), decryptor, CryptoStreamMode.Read))
                using (var reader = new StreamReader(stream, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
