/*
 * SOAP client for the Terminal service, whose single call asks the server for the version string
 * it keeps for terminals.
 */
using System;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace CallWebServicesProject
{
    /// <summary>
    /// SOAP proxy webové služby Terminal.asmx.
    /// </summary>
    [WebServiceBinding(Name = "TerminalSoap", Namespace = Ns)]
    public class Terminal : SoapHttpClientProtocol
    {
        private const string Ns = "http://tempuri.org/";

        /// <summary>Verze klienta, kterou drží server.</summary>
        [SoapDocumentMethod(Ns + "BHT_Verze", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string BHT_Verze()
        {
            // With no parameters the request is an empty wrapper element; index 0 of the reply
            // holds the version string.
            object[] results = Invoke("BHT_Verze", new object[0]);
            return (string)results[0];
        }
    }
}
