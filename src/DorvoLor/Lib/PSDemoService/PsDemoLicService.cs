using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace DorvoLor.Lib.PSDemoService
{
    /// <summary>
    /// SOAP 1.1 client of the trial licence web service. Its Url comes from the
    /// DorvoLor_Lib_PSDemoService_PsDemoLicService setting.
    /// </summary>
    [WebServiceBinding(Name = "PsDemoLicServiceSoap", Namespace = "http://tempuri.org/")]
    public class PsDemoLicService : SoapHttpClientProtocol
    {
        public PsDemoLicService()
        {
            Url = Properties.Settings.Default.DorvoLor_Lib_PSDemoService_PsDemoLicService;
        }

        /// <summary>
        /// Asks for a trial licence key for this machine; the service answers with the key.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/RequestNewTrialLicense", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string RequestNewTrialLicense(string machineId, string note, string subscriber)
        {
            object[] results = Invoke("RequestNewTrialLicense", new object[] { machineId, note, subscriber });
            return (string)results[0];
        }
    }
}
