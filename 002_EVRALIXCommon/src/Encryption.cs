using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace EVRALIX.Common
{
    /// <summary>
    /// Symmetric text encryption with a passphrase (AES, key and IV derived from the passphrase),
    /// used for the licensing settings that are kept encrypted: the proxy address of
    /// Flexnet.WrapperDongle and the sign-in client of PelriRio. Encrypted text is Base64.
    /// </summary>
    public class Encryption
    {
        private static readonly byte[] Salt = Encoding.UTF8.GetBytes("EVRALIX.Common.Encryption");
        private readonly byte[] _key;
        private readonly byte[] _iv;

        public Encryption(string passphrase)
        {
            using (var derive = new Rfc2898DeriveBytes(passphrase ?? string.Empty, Salt, 10000))
            {
                _key = derive.GetBytes(32);
                _iv = derive.GetBytes(16);
            }
        }

        public string Encrypt(string plainText)
        {
            if (string.IsNullOrEmpty(plainText)) return string.Empty;
            using (var aes = Aes.Create())
            using (var encryptor = aes.CreateEncryptor(_key, _iv))
            {
                byte[] data = Encoding.UTF8.GetBytes(plainText);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }

        /// <summary>
        /// Text that is not Base64 or was not encrypted with this passphrase gives an empty string.
        /// </summary>
        public string Decrypt(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText)) return string.Empty;
            try
            {
                using (var aes = Aes.Create())
                using (var decryptor = aes.CreateDecryptor(_key, _iv))
                {
                    byte[] data = Convert.FromBase64String(cipherText.Trim());
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is CryptographicException)
            {
                return string.Empty;
            }
        }
    }
}
