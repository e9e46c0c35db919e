// Plain stand-in for the CAS sign-on client: answers as a CAS server would, for the user named in the app's config.
using System.Configuration;
using System.Security;
using System.Web;

namespace DotNetCASClient
{
    /// <summary>
    /// Stands in for validating a CAS ticket. There is no CAS server here: the signed-on person is the one whose
    /// national code the application's config names (appSetting CasStandInNationalCode). Returns the CAS 2.0
    /// serviceValidate answer: success with cas:attributes/cas:utNationalCode, or authenticationFailure when no
    /// person is configured.
    /// </summary>
    public class DotNetCASClientServiceValidate
    {
        private const string Ns = "http://www.yale.edu/tp/cas";

        public string Authenticate(HttpRequest request, HttpResponse response, bool redirectToLogin)
        {
            string nationalCode = ConfigurationManager.AppSettings["CasStandInNationalCode"];
            if (string.IsNullOrEmpty(nationalCode))
                return "<cas:serviceResponse xmlns:cas=\"" + Ns + "\"><cas:authenticationFailure code=\"INVALID_TICKET\">no CAS sign-on</cas:authenticationFailure></cas:serviceResponse>";
            string code = SecurityElement.Escape(nationalCode);
            return "<cas:serviceResponse xmlns:cas=\"" + Ns + "\"><cas:authenticationSuccess><cas:user>" + code
                + "</cas:user><cas:attributes><cas:utNationalCode>" + code
                + "</cas:utNationalCode></cas:attributes></cas:authenticationSuccess></cas:serviceResponse>";
        }
    }
}
