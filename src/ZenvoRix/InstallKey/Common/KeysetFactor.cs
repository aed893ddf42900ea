using System;

namespace ZenvoRix.InstallKey.Common
{
    /// <summary>
    /// Picks the key converter for a keyset from its decrypted factor. A factor of 28 characters
    /// is used by KeyConverter (30-character keys). The same layout with a leading '1' is used by
    /// KeyConverterOne (27-character keys). Any other factor throws ArgumentException.
    /// </summary>
    internal class KeysetFactor : IKeyConverter
    {
        /// <summary>
        /// The IV and key salt that Crypter uses for everything sealed or encrypted with a keyset
        /// password.
        /// </summary>
        public static readonly byte[] KeysetVector =
            {
                5, 60, 198, 78, 77, 103, 104, 211, 57, 250, 14, 222, 228, 92, 63, 253
            };

        private readonly IKeyConverter _converter;

        public KeysetFactor(string factor)
        {
            if (factor.Length == 29 && factor[0] == '1')
                _converter = new KeyConverterOne(factor.Substring(1));
            else
                _converter = new KeyConverter(factor);
        }

        #region IKeyConverter Members

        public string ConvertToInstallKey(Guid g)
        {
            return _converter.ConvertToInstallKey(g);
        }

        public Guid ConvertFromInstallKey(string installKey)
        {
            return _converter.ConvertFromInstallKey(installKey);
        }

        #endregion
    }
}
