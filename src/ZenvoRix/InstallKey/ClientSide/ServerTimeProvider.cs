/*
 * Gets the current UTC time from the validator web service instead of the local clock. It uses the
 * license's URL override, timeout and keyset name, and decrypts the returned transfer object with
 * the keyset password.
 */
using System;
using ZenvoRix.InstallKey.Common;

namespace ZenvoRix.InstallKey.ClientSide {
    public class ServerTimeProvider : ITimeProvider {
        private readonly ClientLicense _clientLicense;
        private readonly string _password;

        public ServerTimeProvider(ClientLicense clientLicense, string password)
        {
            _clientLicense = clientLicense;
            _password = password;
        }

        public DateTime GetUtcNow() {

            string utcDateTimeXml;

            using (InstallKeyValidator.Validator validator = new InstallKeyValidator.Validator())
            {
                if (!String.IsNullOrEmpty(_clientLicense.ValidatorUrl))
                    validator.Url = _clientLicense.ValidatorUrl;
                validator.Timeout = _clientLicense.Timeout;
                utcDateTimeXml = validator.GetUtcDateTime(_clientLicense.KeysetName);
            }

            // Every call makes a network request; TrialEvaluator caches the result and advances it
            // with a stopwatch.
            return DateTimeTransferObject.Deserialize(utcDateTimeXml, _password).Value;
        }
    }
}
