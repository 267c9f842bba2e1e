using System;
using System.Security.Cryptography;
using System.Text;

namespace Cryptography
{
    /// <summary>
    /// AES with a key derived from the private key by SHA-256; the random IV leads the Base64 result.
    /// </summary>
    public static class DataCipher
    {
        public static string Encrypt(string plainText, string privateKey)
        {
            using var aes = Aes.Create();
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(privateKey));
            aes.GenerateIV();
            var cipherBytes = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), aes.IV);

            var result = new byte[aes.IV.Length + cipherBytes.Length];
            aes.IV.CopyTo(result, 0);
            cipherBytes.CopyTo(result, aes.IV.Length);
            return Convert.ToBase64String(result);
        }
    }
}
