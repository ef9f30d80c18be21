using System;
using System.Security.Cryptography;
using System.Text;

namespace IxdaTro.Util
{
    /// <summary>
    /// Encrypts the bodies of the lookup service's requests and answers: AES with the app's own
    /// key, as Base64 text. Empty text stays empty.
    /// </summary>
    public static class STRTCryptorEngine
    {
        static readonly byte[] Key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("IxdaTro.STRTCryptorEngine.Key"));
        static readonly byte[] IV = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("IxdaTro.STRTCryptorEngine.IV"));

        public static string Encrypt(string text)
        {
            if (string.IsNullOrEmpty(text))
                return "";
            using (var aes = Aes.Create())
            {
                var plain = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(aes.CreateEncryptor(Key, IV).TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        public static string Decrypt(string text)
        {
            if (string.IsNullOrEmpty(text))
                return "";
            using (var aes = Aes.Create())
            {
                var cipher = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(aes.CreateDecryptor(Key, IV).TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }
    }
}
