/*
 * Holds a typed identifier whose value is kept only as a hash; the setters reject null and cap the
 * type at 32 characters and the hash at 44.
 */
using System;
using System.Xml.Serialization;

namespace ZenvoRix.InstallKey.Common
{
    public class InstallIdentifier
    {
        private string _hashedValue;
        private string _identifierType;

        /// <summary>
        /// The parameterless form leaves both strings empty, and it is the constructor
        /// XmlSerializer needs to rebuild entries of Surety.InstallIdentifiers.
        /// </summary>
        public InstallIdentifier()
        {
            IdentifierType = String.Empty;
            HashedValue = String.Empty;
        }

        public InstallIdentifier(string identifierType, string unhashedValue)
        {
            IdentifierType = identifierType;
            // The raw value is never stored; only its SHA256 hash reaches HashedValue.
            SetHashedValue(unhashedValue);
        }

        public string IdentifierType
        {
            get { return _identifierType; }
            set
            {
                if (value == null) throw new ArgumentNullException("IdentifierType cannot be null");
                if (value.Length > 32)
                    throw new ArgumentException("The IdentifierType cannot be more than 32 characters in length");
                _identifierType = value;
            }
        }

        public string HashedValue
        {
            get { return _hashedValue; }
            set
            {
                if (value == null) throw new ArgumentNullException("HashedValue cannot be null");
                if (value.Length > 44)
                    throw new ArgumentException("The HashedValue cannot be more than 44 characters in length");
                _hashedValue = value;
            }
        }

        public void SetHashedValue(string unhashedValue)
        {
            Hasher h = new Hasher(EnumHashSize.SHA256);
            // Assigning through the property means a hash longer than 44 characters throws
            // ArgumentException here.
            HashedValue = h.ComputeHash(unhashedValue);
        }
    }
}
