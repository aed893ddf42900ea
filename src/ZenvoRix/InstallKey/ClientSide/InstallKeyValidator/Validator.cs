using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace ZenvoRix.InstallKey.ClientSide.InstallKeyValidator {
    /// <summary>
    /// SOAP 1.1 client of the validator web service. The default Url points at this machine;
    /// callers set Url from ClientLicense.ValidatorUrl. Timeout defaults to 100 seconds.
    /// </summary>
    [WebServiceBinding(Name = "ValidatorSoap", Namespace = "urn:ZenvoRix.InstallKey")]
    internal class Validator : SoapHttpClientProtocol {
        public Validator() {
            Url = "http://localhost/InstallKeyValidator/Validator.asmx";
        }

        /// <summary>
        /// Sends an unvalidated surety and returns the sealed surety the service answers with.
        /// </summary>
        [SoapDocumentMethod("urn:ZenvoRix.InstallKey/ValidateSurety", RequestNamespace = "urn:ZenvoRix.InstallKey", ResponseNamespace = "urn:ZenvoRix.InstallKey", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string ValidateSurety(string surety) {
            object[] results = Invoke("ValidateSurety", new object[] { surety });
            return (string)results[0];
        }

        /// <summary>
        /// Returns the service's UTC time as a sealed DateTimeTransferObject.
        /// </summary>
        [SoapDocumentMethod("urn:ZenvoRix.InstallKey/GetUtcDateTime", RequestNamespace = "urn:ZenvoRix.InstallKey", ResponseNamespace = "urn:ZenvoRix.InstallKey", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string GetUtcDateTime(string keysetName) {
            object[] results = Invoke("GetUtcDateTime", new object[] { keysetName });
            return (string)results[0];
        }
    }
}
