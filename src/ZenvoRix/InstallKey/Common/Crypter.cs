using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ZenvoRix.InstallKey.Common
{
    /// <summary>
    /// AES-256 in CBC mode. The key is derived from the password with the vector as salt, and the
    /// vector is also the IV, so one password and vector always give the same ciphertext for the
    /// same text. Ciphertext is passed around as Base64.
    /// </summary>
    internal class Crypter
    {
        private const int KeyIterations = 1000;
        private readonly byte[] _key;
        private readonly byte[] _vector;

        public Crypter(string password, byte[] vector)
        {
            using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(password, vector, KeyIterations))
                _key = derive.GetBytes(32);
            _vector = vector;
        }

        public string Encrypt(string text)
        {
            using (Aes aes = CreateAes())
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                byte[] plain = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        /// <summary>
        /// Every failure, including null, empty or non-Base64 text, is reported as
        /// CryptographicException, the one type callers catch.
        /// </summary>
        public string Decrypt(string cipherText)
        {
            try
            {
                byte[] cipher = Convert.FromBase64String(cipherText);
                if (cipher.Length == 0)
                    throw new CryptographicException("There is nothing to decrypt");

                using (Aes aes = CreateAes())
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(cipher, 0, cipher.Length);
                    return new UTF8Encoding(false, true).GetString(plain);
                }
            }
            catch (CryptographicException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new CryptographicException("The text could not be decrypted", ex);
            }
        }

        private Aes CreateAes()
        {
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = _key;
            aes.IV = _vector;
            return aes;
        }
    }
}
