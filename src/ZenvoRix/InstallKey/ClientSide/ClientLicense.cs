/*
 * Holds a keyset-bound license on the client. The constructors check the password and keyset name
 * against the validation code and prove the factor decrypts. Queries such as IsLicensed then
 * lazily load a surety from storage, unwrap it if it is encrypted, deserialize it with the
 * password and accept it only if this machine's identifiers match. A new surety comes either from
 * ValidateAgainstServer, which sends an unvalidated surety to the validator service, or offline
 * from GetUnvalidatedSurety followed by ApplyValidatedSurety. Accepted sureties are cached and
 * persisted, and trial expiry is delegated to a TrialEvaluator that reads time through
 * TimeProvider.
 */
using IOPath = System.IO.Path;
using ZenvoRix.InstallKey.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;


namespace ZenvoRix.InstallKey.ClientSide {
    public class ClientLicense {
        private IClientIdentifierMatch _clientIdentifierMatch;
        private bool _encryptLocalSurety;
        private string _factorCode;
        private IList<IIdentifierFinder> _identifierFinders;
        private string _keysetName;
        private string _password;
        /// <summary>
        /// Optional storage; when it is null, each read or write builds a new SuretyStorageFile.
        /// </summary>
        private ISuretyStorage _persister;
        /// <summary>
        /// Cached accepted surety. It stays null until one is loaded from storage, returned by the
        /// server or applied. Once it is set, IsLicensed no longer rereads storage.
        /// </summary>
        private Surety _surety;
        /// <summary>
        /// Properties gathered before a license exists. PropertyBag returns this bag until
        /// IsLicensed is true, and request sureties copy its entries.
        /// </summary>
        private Dictionary<string, object> _tempPropertyBag;
        private ITimeProvider _timeProvider;
        private int _timeout;
        private TrialEvaluator _trialEvaluator;
        private string _validationCode;
        private string _validatorUrl;

        /// <summary>
        /// Pulls the three values out of the keyset XML by element name. An element that is absent
        /// gives null for that argument.
        /// </summary>
        public ClientLicense(string password, string keysetFactorXml) {
            string factorCode = ReadFromFactorXml(keysetFactorXml, "FactorCode");
            string keysetName = ReadFromFactorXml(keysetFactorXml, "Name");
            string validationCode = ReadFromFactorXml(keysetFactorXml, "ValidationCode");
            CommonConstructor(password, keysetName, validationCode, factorCode);
        }

        public ClientLicense(string password, string keysetName, string validationCode, string factorCode) {
            CommonConstructor(password, keysetName, validationCode, factorCode);
        }


        /// <summary>
        /// The getter defaults lazily to a ServerTimeProvider that asks the validator service.
        /// Setting a different provider clears the evaluator's cached time, so the next trial check
        /// calls the new provider.
        /// </summary>
        public ITimeProvider TimeProvider {
            get {
                if (_timeProvider == null)
                    _timeProvider = new ServerTimeProvider(this, _password);
                return _timeProvider;
            }
            set {
                if (ReferenceEquals(_timeProvider, value))
                    return;
                _timeProvider = value;
                _trialEvaluator.RefreshUtcTimeOnNextEval();
            }
        }

        public IClientIdentifierMatch ClientIdentifierMatch {
            get { return _clientIdentifierMatch; }
            set { _clientIdentifierMatch = value; }
        }

        public string ValidatorUrl {
            get { return _validatorUrl; }
            set { _validatorUrl = value; }
        }

        public int Timeout {
            get { return _timeout; }
            set { _timeout = value; }
        }

        public string KeysetName {
            get { return _keysetName; }
        }

        public IList<IIdentifierFinder> IdentifierFinders {
            get { return _identifierFinders; }
        }

        /// <summary>
        /// Loads the surety only once it is needed. An absent stored surety, any read error, a
        /// deserialize failure or an identifier mismatch each returns false without caching, so the
        /// next call tries storage again. After caching, only the validation status is rechecked,
        /// which lets an expired or revoked status turn the result false.
        /// </summary>
        public bool IsLicensed {
            get {
                if (_surety == null) {
                    string xmlSurety;
                    try {
                        xmlSurety = ReadLocalSurety();
                        if (xmlSurety == null)
                            return false;
                    } catch (Exception ex) {
                        return false;
                    }

                    // check the local surety file
                    Surety localSurety;
                    try {
                        localSurety = Surety.DeserializeSurety(xmlSurety, _password);
                    } catch (TransferObjectException) {
                        return false;
                    }

                    // validate that surety is for this install
                    if (!VerifyIdentifierMatch(localSurety))
                        return false;

                    // Cached only after every check above has passed.
                    _surety = localSurety;
                }

                // ok to do a surety check here for expire or revoked
                if (_surety.ValidationStatus != EnumValidationStatus.OK)
                    return false;

                return true;
            }
        }


        /// <summary>
        /// Like the other license getters below, this evaluates IsLicensed first and throws
        /// NotLicensedException when it is false.
        /// </summary>
        public bool IsTrial {
            get {
                if (IsLicensed == false)
                    throw new NotLicensedException("A valid license was expected");
                return _surety.IsTrial;
            }
        }


        public DateTime TrialExpires {
            get {
                if (IsLicensed == false)
                    throw new NotLicensedException("A valid license was expected");
                return _surety.TrialExpires;
            }
        }


        /// <summary>
        /// Decrypts the factor again on each call and uses it to encode the cached surety's install
        /// GUID as a key string.
        /// </summary>
        public string InstallKey {
            get {
                if (IsLicensed == false)
                    throw new NotLicensedException("A valid license was expected");
                KeysetFactor factor = new KeysetFactor(ReadFactor());
                return factor.ConvertToInstallKey(_surety.InstallGuid);
            }
        }


        public int InstallCount {
            get {
                if (IsLicensed == false)
                    throw new NotLicensedException("A valid license was expected");
                return _surety.InstallCount;
            }
        }


        public int MaxInstalls {
            get {
                if (IsLicensed == false)
                    throw new NotLicensedException("A valid license was expected");
                return _surety.MaxInstalls;
            }
        }


        public string CustomerName {
            get {
                if (IsLicensed == false)
                    throw new NotLicensedException("A valid license was expected");
                return _surety.CustomerName;
            }
        }


        /// <summary>
        /// Before licensing, callers fill the temporary bag, whose entries go into outgoing request
        /// sureties. Once licensed, the surety's own bag is returned instead.
        /// </summary>
        public Dictionary<string, object> PropertyBag {
            get {
                if (IsLicensed == false)
                    return _tempPropertyBag;
                return _surety.PropertyBag;
            }
        }


        public ISuretyStorage SuretyStorage {
            get { return _persister; }
            set { _persister = value; }
        }

        public bool EncryptLocalSurety {
            get { return _encryptLocalSurety; }
            set { _encryptLocalSurety = value; }
        }


        /// <summary>
        /// Order matters. The trial evaluator and finders are set up first, and service defaults
        /// are read. The validation code is then split in half: the second half verifies the keyset
        /// name hash and the first half the password hash. Finally the factor is decrypted as a
        /// check. Example: a 128-character code gives characters 0 to 63 for the password and 64 to
        /// 127 for the keyset name; with 129 characters the keyset half gets the extra one.
        /// </summary>
        private void CommonConstructor(string password, string keysetName, string validationCode, string factorCode) {
            _timeProvider = null;
            _trialEvaluator = new TrialEvaluator(this);

            // setup the identifier finders collection
            _identifierFinders = null;
            InitIdentifierFindersCollection();

            // setup the client identifier match to default with can be changed
            _clientIdentifierMatch = new MinCountClientIdentifierMatch(3);

            // set the client encryptLocalSurety to default with can be changed
            _encryptLocalSurety = false;

            // these are from the validator web service
            using (InstallKeyValidator.Validator validator = new InstallKeyValidator.Validator()) {
                _validatorUrl = validator.Url;
                _timeout = validator.Timeout;
            }

            _surety = null;
            _keysetName = keysetName;
            _validationCode = validationCode;
            _factorCode = factorCode;
            _password = password;

            // check the keyset name
            Hasher hasher = new Hasher(EnumHashSize.SHA256);
            bool isMatch;
            try {
                // Any SystemException from hashing, including a NullReferenceException from a null
                // validation code, is rethrown as an ArgumentException naming keysetName.
                isMatch = hasher.IsHashWithSaltMatch(_keysetName, _validationCode.Substring(_validationCode.Length / 2));
            } catch (SystemException ex) {
                throw new ArgumentException("KeysetName is not valid", "keysetName", ex);
            }

            if (isMatch == false)
                throw new ArgumentException("KeysetName is not valid", "keysetName");

            // check the password
            try {
                isMatch = hasher.IsHashWithSaltMatch(_password, _validationCode.Substring(0, _validationCode.Length / 2));
            } catch (SystemException ex) {
                throw new ArgumentException("Password is not valid for the keyset", "password", ex);
            }

            if (isMatch == false)
                throw new ArgumentException("Password is not valid for the keyset", "password");

            // check the factor code
            try {
                // Decrypts only to prove that the password and factor code fit together; the
                // result is discarded. Any SystemException becomes an ArgumentException naming
                // factorCode.
                ReadFactor();
            } catch (SystemException ex) {
                throw new ArgumentException("FactorCode is not valid", "factorCode", ex);
            }

            _tempPropertyBag = new Dictionary<string, object>();

            // init to default with can be changed
            _persister = null;
        }

        /// <summary>
        /// Scans the whole document and keeps the inner XML of the last element with the given
        /// name, so a repeated element resolves to its last value; returns null if none is found.
        /// ReadInnerXml returns raw markup, so entities such as &amp;amp; stay escaped. External
        /// resolution is turned off.
        /// </summary>
        private string ReadFromFactorXml(string keysetFactorXml, string elementName) {
            string value = null;
            using (MemoryStream memStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(keysetFactorXml))) {
                using (XmlTextReader reader = new XmlTextReader(memStream)) {
                    reader.XmlResolver = null;
                    while (reader.Read()) {
                        if (reader.IsStartElement(elementName))
                            value = reader.ReadInnerXml();
                    }
                    reader.Close();
                }
                memStream.Close();
            }
            return value;
        }

        /// <summary>
        /// Decrypts the factor code with the password and the keyset's fixed vector. Every caller
        /// repeats this rather than caching the plain factor.
        /// </summary>
        private string ReadFactor() {
            Crypter decrypter = new Crypter(_password, KeysetFactor.KeysetVector);
            return decrypter.Decrypt(_factorCode);
        }

        /// <summary>
        /// Only InstallKeyFormatException means no match; other exceptions from the conversion
        /// propagate.
        /// </summary>
        public bool DoesInstallKeyMatchKeyset(string installKey) {
            KeysetFactor factor = new KeysetFactor(ReadFactor());
            try {
                factor.ConvertFromInstallKey(installKey);
            } catch (InstallKeyFormatException) {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Builds and serializes an unvalidated surety, has the validator service return a
        /// validated one, then caches and persists it whatever its status. A failed or revoked
        /// status is therefore stored too, and later makes IsLicensed false. Network and
        /// deserialization exceptions propagate to the caller.
        /// </summary>
        public EnumValidationStatus ValidateAgainstServer(string installKey) {
            string unvalidatedCipherSurety = PrivateGetUnvalidatedSurety(installKey);

            string validatedCipherSurety;
            using (InstallKeyValidator.Validator validator = new InstallKeyValidator.Validator()) {
                // An empty URL keeps the proxy's default endpoint.
                if (!String.IsNullOrEmpty(ValidatorUrl))
                    validator.Url = ValidatorUrl;
                validator.Timeout = Timeout;
                validatedCipherSurety = validator.ValidateSurety(unvalidatedCipherSurety);
            }

            _surety = Surety.DeserializeSurety(validatedCipherSurety, _password);
            // Serialized again before persisting; EncryptSurety may wrap it further.
            PersistLocalSurety(Surety.SerializeSurety(_surety, _password));

            return _surety.ValidationStatus;
        }


        public string GetUnvalidatedSurety(string installKey) {
            return PrivateGetUnvalidatedSurety(installKey);
        }


        /// <summary>
        /// Offline counterpart of ValidateAgainstServer. The surety must name this keyset, carry
        /// the GUID decoded from installKey and match this machine's identifiers, otherwise the
        /// result is Failed. A non-OK status is returned without caching or persisting.
        /// </summary>
        public EnumValidationStatus ApplyValidatedSurety(string installKey, string suretyXml) {
            Surety s = Surety.DeserializeSurety(suretyXml, _password);

            // verify the surety matches this keyset
            if (_keysetName != s.Keyset)
                return EnumValidationStatus.Failed;

            // verify the surety matches this key
            KeysetFactor factor = new KeysetFactor(ReadFactor());
            if (factor.ConvertFromInstallKey(installKey) != s.InstallGuid)
                return EnumValidationStatus.Failed;

            // validate that surety is for this install
            if (!VerifyIdentifierMatch(s))
                return EnumValidationStatus.Failed;

            if (s.ValidationStatus != EnumValidationStatus.OK)
                return s.ValidationStatus;

            _surety = s;
            PersistLocalSurety(Surety.SerializeSurety(_surety, _password));

            return _surety.ValidationStatus;
        }

        /// <summary>
        /// The request surety holds the GUID decoded from the install key, the keyset name, every
        /// identifier found now, and a copy of the PropertyBag entries. A malformed key makes
        /// ConvertFromInstallKey throw InstallKeyFormatException.
        /// </summary>
        private string PrivateGetUnvalidatedSurety(string installKey) {
            KeysetFactor factor = new KeysetFactor(ReadFactor());

            Surety surety = new Surety();
            surety.InstallGuid = factor.ConvertFromInstallKey(installKey);
            surety.Keyset = _keysetName;

            IdentifierFinder idf = new MasterFinder(IdentifierFinders);
            idf.Find();
            surety.InstallIdentifiers.AddRange(idf.InstallIdentifiers);

            foreach (KeyValuePair<string, object> kvp in PropertyBag)
                surety.PropertyBag.Add(kvp.Key, kvp.Value);

            return Surety.SerializeSurety(surety, _password);
        }

        /// <summary>
        /// Resets the list to the four default finders. Callers can edit it through
        /// IdentifierFinders before the next lookup.
        /// </summary>
        private void InitIdentifierFindersCollection() {
            if (_identifierFinders == null)
                _identifierFinders = new List<IIdentifierFinder>();

            // clear the collection
            _identifierFinders.Clear();

            // add the new ones
            _identifierFinders.Add(new MacAddressFinder());
            _identifierFinders.Add(new HardDiskFinder());
            _identifierFinders.Add(new ProcessorFinder());
            _identifierFinders.Add(new BiosFinder());
        }


        /// <summary>
        /// Checks licensing and the trial flag before asking the evaluator, so a non-trial license
        /// never reaches the time provider.
        /// </summary>
        public bool IsTrialExpired() {
            if (!IsLicensed)
                throw new NotLicensedException("A valid license was expected");
            if (!IsTrial)
                return false;
            return _trialEvaluator.IsExpired();
        }


        /// <summary>
        /// Runs every configured finder afresh on each call, then compares stored and current
        /// identifiers through ClientIdentifierMatch. By default that rule needs at least 3 hashed
        /// values in common.
        /// </summary>
        private bool VerifyIdentifierMatch(Surety surety) {
            // validate that surety is for this install
            IdentifierFinder idf = new MasterFinder(IdentifierFinders);
            idf.Find();

            return ClientIdentifierMatch.IsMatch(surety.InstallIdentifiers, idf.InstallIdentifiers);
        }


        /// <summary>
        /// The storage is initialized with the keyset name before each use. A null from storage
        /// passes through DecryptSurety as null, which IsLicensed treats as unlicensed.
        /// </summary>
        private string ReadLocalSurety() {
            // check the local surety file
            ISuretyStorage storage;
            if (_persister != null)
                storage = _persister;
            else
                storage = new SuretyStorageFile();
            storage.Initialize(KeysetName);
            return DecryptSurety(storage.RestoreSurety());
        }


        private void PersistLocalSurety(string surety) {
            ISuretyStorage storage;
            if (_persister != null)
                storage = _persister;
            else
                storage = new SuretyStorageFile();
            storage.Initialize(KeysetName);
            storage.PersistSurety(EncryptSurety(surety));
        }


        /// <summary>
        /// When encryption is on, the whole serialized surety is encrypted and stored as the text
        /// of a single EncryptedSurety element, so the stored content is still an XML document.
        /// Otherwise the surety is stored as given.
        /// </summary>
        private string EncryptSurety(string surety) {
            if (!EncryptLocalSurety)
                return surety;

            // have to cipher the xml outside the file so the xml is encrypted
            Crypter _crypter = new Crypter(_password, KeysetFactor.KeysetVector);
            byte[] bytes;
            using (MemoryStream oMemStream = new MemoryStream()) {
                using (StreamWriter oStreamWriter = new StreamWriter(oMemStream, System.Text.Encoding.UTF8)) {
                    using (XmlWriter writer = XmlWriter.Create(oStreamWriter)) {
                        writer.WriteStartDocument();
                        writer.WriteStartElement("EncryptedSurety");
                        writer.WriteString(_crypter.Encrypt(surety));
                        writer.WriteEndElement();
                        writer.WriteEndDocument();
                        writer.Flush();
                        writer.Close();
                    }
                    oStreamWriter.Flush();
                    oStreamWriter.Close();
                }
                bytes = oMemStream.ToArray();
            }

            // Encoding.UTF8 makes StreamWriter write a byte-order mark, which the decoded string
            // keeps. DecryptSurety's XmlReader accepts that mark.
            return System.Text.Encoding.UTF8.GetString(bytes);
        }


        /// <summary>
        /// Accepts both forms. If the root element is EncryptedSurety, its text is decrypted;
        /// otherwise the input is returned unchanged. Switching EncryptLocalSurety therefore still
        /// reads sureties saved the other way. Input that is not XML makes MoveToContent throw,
        /// which IsLicensed turns into false.
        /// </summary>
        private string DecryptSurety(string surety) {
            if (surety == null)
                return null;

            string decryptedSurety = surety;
            using (MemoryStream memStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(surety))) {
                using (XmlReader reader = XmlReader.Create(memStream)) {
                    if (reader.MoveToContent() == XmlNodeType.Element && reader.Name == "EncryptedSurety") {
                        Crypter _crypter = new Crypter(_password, KeysetFactor.KeysetVector);
                        decryptedSurety = _crypter.Decrypt(reader.ReadElementContentAsString());
                    }
                    reader.Close();
                }
                memStream.Close();
            }
            return decryptedSurety;
        }
    }
}
