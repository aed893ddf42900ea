/*
 * Holds an install's licence data (Guid, keyset, identifiers, validation status, install counts
 * and two key-value bags) and moves it as XML protected by a password-keyed validation code.
 * SerializeSurety has TransferObjectHasher set ValidationCode from the object's other content
 * before writing the XML. DeserializeSurety reads the XML back and rejects it unless the same
 * password yields a matching code. CustomerName, TrialExpires and IsTrial live inside
 * SystemPropertyBag, so they are serialized and covered by the code only through that bag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace ZenvoRix.InstallKey.Common
{
    public class Surety : ISecureTransferObject
    {
        /// <summary>
        /// Exposed read-only, so callers change the list's contents rather than replace it.
        /// </summary>
        private readonly List<InstallIdentifier> _identifiers;
        private readonly XmlDictionary<string, object> _propertyBag;
        private readonly XmlDictionary<string, object> _systemPropertyBag;

        /// <summary>
        /// Starts every field empty or zero; XmlSerializer uses this constructor when reading a
        /// Surety back.
        /// </summary>
        public Surety()
        {
            _identifiers = new List<InstallIdentifier>();
            InstallGuid = Guid.Empty;
            ValidationCode = String.Empty;
            Keyset = String.Empty;
            ValidationStatus = EnumValidationStatus.None;
            InstallCount = 0;
            MaxInstalls = 0;
            _propertyBag = new XmlDictionary<string, object>();
            _systemPropertyBag = new XmlDictionary<string, object>();
        }

        /// <summary>
        /// Copies into new lists and bags, but the InstallIdentifier objects and bag values are the
        /// same instances as in the source.
        /// </summary>
        public Surety(Surety sourceSurety)
        {
            InstallGuid = sourceSurety.InstallGuid;
            ValidationCode = sourceSurety.ValidationCode;
            _identifiers = new List<InstallIdentifier>();
            InstallIdentifiers.AddRange(sourceSurety.InstallIdentifiers);
            Keyset = sourceSurety.Keyset;
            ValidationStatus = sourceSurety.ValidationStatus;
            InstallCount = sourceSurety.InstallCount;
            MaxInstalls = sourceSurety.MaxInstalls;
            _propertyBag = new XmlDictionary<string, object>();
            foreach (KeyValuePair<string, object> pair in sourceSurety.PropertyBag)
                _propertyBag.Add(pair.Key, pair.Value);
            _systemPropertyBag = new XmlDictionary<string, object>();
            foreach (KeyValuePair<string, object> pair in sourceSurety.SystemPropertyBag)
                _systemPropertyBag.Add(pair.Key, pair.Value);
        }

        public string Keyset { get; set; }

        public Guid InstallGuid { get; set; }

        public List<InstallIdentifier> InstallIdentifiers
        {
            get { return _identifiers; }
        }

        public EnumValidationStatus ValidationStatus { get; set; }

        public int InstallCount { get; set; }

        /// <summary>
        /// When the entry is absent, this reads as an empty string; setting null stores an empty
        /// string.
        /// </summary>
        [XmlIgnore]
        public string CustomerName
        {
            get
            {
                if (!SystemPropertyBag.ContainsKey(SystemPropertyBagKeys.CustomerName))
                    return String.Empty;
                return SystemPropertyBag[SystemPropertyBagKeys.CustomerName].ToString();
            }
            set
            {
                if (value == null) value = String.Empty;
                if (!SystemPropertyBag.ContainsKey(SystemPropertyBagKeys.CustomerName))
                    SystemPropertyBag.Add(SystemPropertyBagKeys.CustomerName, value);
                else
                    SystemPropertyBag[SystemPropertyBagKeys.CustomerName] = value;
            }
        }

        /// <summary>
        /// A missing entry reads as DateTime.MaxValue, the latest possible date.
        /// </summary>
        [XmlIgnore]
        public DateTime TrialExpires
        {
            get
            {
                if (!SystemPropertyBag.ContainsKey(SystemPropertyBagKeys.TrialExpires))
                    return DateTime.MaxValue;
                return Convert.ToDateTime(SystemPropertyBag[SystemPropertyBagKeys.TrialExpires]);
            }
            set
            {
                if (!SystemPropertyBag.ContainsKey(SystemPropertyBagKeys.TrialExpires))
                    SystemPropertyBag.Add(SystemPropertyBagKeys.TrialExpires, value);
                else
                    SystemPropertyBag[SystemPropertyBagKeys.TrialExpires] = value;
            }
        }

        /// <summary>
        /// A missing entry reads as false; a stored value goes through Convert.ToBoolean.
        /// </summary>
        [XmlIgnore]
        public bool IsTrial
        {
            get
            {
                if (!SystemPropertyBag.ContainsKey(SystemPropertyBagKeys.IsTrial))
                    return false;
                return Convert.ToBoolean(SystemPropertyBag[SystemPropertyBagKeys.IsTrial]);
            }
            set
            {
                if (!SystemPropertyBag.ContainsKey(SystemPropertyBagKeys.IsTrial))
                    SystemPropertyBag.Add(SystemPropertyBagKeys.IsTrial, value);
                else
                    SystemPropertyBag[SystemPropertyBagKeys.IsTrial] = value;
            }
        }

        public int MaxInstalls { get; set; }

        /// <summary>
        /// Because the field is readonly, the setter empties the existing bag and copies the given
        /// pairs into it, so earlier references to the bag see the new contents.
        /// </summary>
        public XmlDictionary<string, object> PropertyBag
        {
            get { return _propertyBag; }
            set
            {
                _propertyBag.Clear();
                foreach (KeyValuePair<string, object> pair in value)
                    _propertyBag.Add(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Backs CustomerName, TrialExpires and IsTrial; its setter empties and refills the
        /// existing bag in the same way.
        /// </summary>
        public XmlDictionary<string, object> SystemPropertyBag
        {
            get { return _systemPropertyBag; }
            set
            {
                _systemPropertyBag.Clear();
                foreach (KeyValuePair<string, object> pair in value)
                    _systemPropertyBag.Add(pair.Key, pair.Value);
            }
        }

        public string ValidationCode { get; set; }

        /// <summary>
        /// ApplyHash must run first so the written XML carries a ValidationCode computed with this
        /// password from the rest of the content.
        /// </summary>
        public static string SerializeSurety(Surety surety, string password)
        {
            TransferObjectHasher hasher = new TransferObjectHasher(password);
            hasher.ApplyHash(surety);

            byte[] buffer;
            using (MemoryStream ms = new MemoryStream())
            {
                using (StreamWriter sw = new StreamWriter(ms, Encoding.UTF8))
                {
                    XmlSerializer xs = new XmlSerializer(surety.GetType());

                    xs.Serialize(sw, surety);
                    // Flush pushes buffered text into the MemoryStream before ToArray; without it
                    // the buffer could be short or empty.
                    sw.Flush();
                    buffer = ms.ToArray();
                    sw.Close();
                }
                ms.Close();
            }
            return Encoding.UTF8.GetString(buffer);
        }

        public static Surety DeserializeSurety(string suretyXml, string password)
        {
            Surety result = null;
            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(suretyXml)))
            {
                using (StreamReader sr = new StreamReader(ms))
                {
                    // XmlSerializer reports malformed or mismatched XML as
                    // InvalidOperationException, which is rewrapped below as
                    // TransferObjectException.
                    XmlSerializer xs = new XmlSerializer(typeof (Surety));
                    try
                    {
                        result = xs.Deserialize(sr) as Surety;
                    }
                    catch (InvalidOperationException ex)
                    {
                        throw new TransferObjectException("The Surety is not valid", ex);
                    }
                }
                ms.Close();
            }

            // Reading the XML alone proves nothing: the object is serialized again, reduced and
            // checked against its ValidationCode with the given password, and any mismatch throws.
            TransferObjectHasher hasher = new TransferObjectHasher(password);
            if (!hasher.IsValid(result))
                throw new TransferObjectException("The Surety is not valid");

            return result;
        }
    }
}
