using System;
using System.Security.Cryptography;
using System.Text;

namespace ZenvoRix.InstallKey.Common
{
    /// <summary>
    /// Hashes the UTF-8 bytes of a text with SHA-256. FOLD16 XORs the 32 bytes into 2. The salted
    /// form is Base64 of hash + salt, always the same length for one hash size.
    /// </summary>
    internal class Hasher
    {
        private const int SaltLength = 8;
        private readonly EnumHashSize _hashSize;

        public Hasher(EnumHashSize hashSize)
        {
            _hashSize = hashSize;
        }

        /// <summary>
        /// Base64 of the hash. For SHA256 that is 44 characters.
        /// </summary>
        public string ComputeHash(string text)
        {
            return Convert.ToBase64String(ComputeHashToBytes(text));
        }

        public byte[] ComputeHashToBytes(string text)
        {
            return HashBytes(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// A fresh random salt each call, so the same text gives a different result every time.
        /// IsHashWithSaltMatch reads the salt back from the result.
        /// </summary>
        public string ComputeHashWithSalt(string text)
        {
            byte[] salt = new byte[SaltLength];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                rng.GetBytes(salt);

            return Convert.ToBase64String(GetSaltedHash(text, salt));
        }

        /// <summary>
        /// A salted hash that is not Base64 of the right length does not match. A null text
        /// throws ArgumentNullException.
        /// </summary>
        public bool IsHashWithSaltMatch(string text, string hashWithSalt)
        {
            byte[] saltedHash;
            try
            {
                saltedHash = Convert.FromBase64String(hashWithSalt);
            }
            catch (FormatException)
            {
                return false;
            }

            int hashLength = saltedHash.Length - SaltLength;
            if (hashLength != GetHashLength())
                return false;

            byte[] salt = new byte[SaltLength];
            Array.Copy(saltedHash, hashLength, salt, 0, SaltLength);

            byte[] expected = GetSaltedHash(text, salt);
            int diff = 0;
            for (int i = 0; i < expected.Length; i++)
                diff |= expected[i] ^ saltedHash[i];
            return diff == 0;
        }

        private byte[] GetSaltedHash(string text, byte[] salt)
        {
            byte[] textBytes = Encoding.UTF8.GetBytes(text);
            byte[] salted = new byte[salt.Length + textBytes.Length];
            Array.Copy(salt, salted, salt.Length);
            Array.Copy(textBytes, 0, salted, salt.Length, textBytes.Length);

            byte[] hash = HashBytes(salted);
            byte[] result = new byte[hash.Length + salt.Length];
            Array.Copy(hash, result, hash.Length);
            Array.Copy(salt, 0, result, hash.Length, salt.Length);
            return result;
        }

        private byte[] HashBytes(byte[] data)
        {
            byte[] hash;
            using (SHA256 sha = SHA256.Create())
                hash = sha.ComputeHash(data);

            if (_hashSize == EnumHashSize.SHA256)
                return hash;

            byte[] folded = new byte[2];
            for (int i = 0; i < hash.Length; i++)
                folded[i % 2] ^= hash[i];
            return folded;
        }

        private int GetHashLength()
        {
            return _hashSize == EnumHashSize.SHA256 ? 32 : 2;
        }
    }
}
