/*
 * A SOAP 1.1 client proxy, built on SoapHttpClientProtocol, for a single web method,
 * AuthenticateUserLicense. The constructor takes the endpoint from the app setting keyed by the
 * class's full name and falls back to the built-in service address when that setting is absent.
 * The synchronous call and the Begin/End pair send the licence, IP, machine name and a status
 * value, and read back an object array plus the returned Status.
 */
namespace SLibrary.com.ixnonex.www {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="LMSAUTHWSSoap", Namespace="http://www.ixnonex.com/LMS/LMSWebService/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(object[]))]
    public class LMSAUTHWS : System.Web.Services.Protocols.SoapHttpClientProtocol {
        public LMSAUTHWS() {
            string urlSetting = System.Configuration.ConfigurationSettings.AppSettings["SLibrary.com.ixnonex.www.LMSAUTHWS"];
            if ((urlSetting != null)) {
                this.Url = urlSetting;
            }
            else {
                this.Url = "http://www.ixnonex.com/lms/lmswebservice/LMSAuthWS.asmx";
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.ixnonex.com/LMS/LMSWebService/AuthenticateUserLicense", RequestNamespace="http://www.ixnonex.com/LMS/LMSWebService/", ResponseNamespace="http://www.ixnonex.com/LMS/LMSWebService/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public object[] AuthenticateUserLicense(string lic, string ip, string machinename, ref int Status) {
            object[] results = this.Invoke("AuthenticateUserLicense", new object[] {
                        lic,
                        ip,
                        machinename,
                        Status});
            // Invoke puts the return value first in results, then the ref and out parameters in
            // declaration order. So results[0] is the object array and results[1] is the new
            // Status.
            Status = ((int)(results[1]));
            return ((object[])(results[0]));
        }
        
        /// <summary>
        /// Here Status is only sent. Its updated value comes back through
        /// EndAuthenticateUserLicense's out parameter, which unpacks results the same way as the
        /// synchronous call.
        /// </summary>
        public System.IAsyncResult BeginAuthenticateUserLicense(string lic, string ip, string machinename, int Status, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AuthenticateUserLicense", new object[] {
                        lic,
                        ip,
                        machinename,
                        Status}, callback, asyncState);
        }
        
        public object[] EndAuthenticateUserLicense(System.IAsyncResult asyncResult, out int Status) {
            object[] results = this.EndInvoke(asyncResult);
            Status = ((int)(results[1]));
            return ((object[])(results[0]));
        }
    }
}
