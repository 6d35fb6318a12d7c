/*
 * Holds what one activation attempt returned: a key string, the raw server reply, the parsed error
 * message, the parsed license details and the success flag. All values are fixed in the
 * constructor and exposed only through getters.
 */
using System.Runtime.InteropServices;
using QlmLicenseLib;

namespace Licensing
{
    /// <summary>
    /// Outcome of a license activation request.
    /// </summary>
    [ComVisible(false)]
    internal class ActivationResult
    {
        private string licenseKey;
        private string responseXml;
        private string errorMessage;
        private ILicenseInfo mgLicenseInformation;
        private bool bMgLicenseInformationSuccess;

        /// <summary>
        /// Values are stored exactly as passed, including null; no property checks or derives
        /// anything.
        /// </summary>
        internal ActivationResult(string strLicenseKey, string strResponseXml, string strErrorMessage, ILicenseInfo licInfo, bool bSuccess)
        {
            licenseKey = strLicenseKey;
            responseXml = strResponseXml;
            errorMessage = strErrorMessage;

            mgLicenseInformation = licInfo;
            bMgLicenseInformationSuccess = bSuccess;
        }

        internal string LicenseKey
        {
            get { return licenseKey; }
        }

        internal string ResponseXml
        {
            get { return responseXml; }
        }

        internal string ErrorMessage
        {
            get { return errorMessage; }
        }

        internal ILicenseInfo LicenseInfo
        {
            get { return mgLicenseInformation; }
        }

        /// <summary>
        /// Only mirrors the bSuccess constructor argument, so ErrorMessage may still be non-empty
        /// when this is true.
        /// </summary>
        internal bool IsSuccess
        {
            get { return bMgLicenseInformationSuccess; }
        }
    }
}
