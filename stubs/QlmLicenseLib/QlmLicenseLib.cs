/*
 * Stand-in for the QLM licence library (QlmLicenseLib, not served): the members that the program's
 * licence code calls. It holds the settings it is given, refuses every key (the status it reports
 * is "invalid key") and refuses every server call (no request is made; each call reports failure).
 */
using System;
using System.Data;

namespace QlmLicenseLib
{
    public enum ELicenseBinding { ComputerName = 1, UserDefined = 2 }

    public enum EServerErrorCode { NoError = 0 }

    public enum ELicenseEngineLibrary { DotNet = 1 }

    public enum EStoreKeysTo { ERegistry = 0, EFile = 1, EBoth = 2 }

    public enum EStoreKeysOptions { EStoreKeysPerUser = 1, EStoreKeysPerMachine = 3 }

    public enum ELicenseType { Permanent = 0, Evaluation = 65 }

    public enum ELicenseStatus { EKeyPermanent = 2, EKeyDemo = 4, EKeyInvalid = 8 }

    public enum ReturnStatus { Success = 0, Failure = 1 }

    public interface ILicenseInfo
    {
        DateTime NewExpiryDate { get; set; }
        string NewFeatures { get; set; }
        int NewFloatingSeats { get; set; }
        string ComputerKey { get; set; }
        EServerErrorCode ServerErrorCode { get; set; }
        string ErrorMessage { get; set; }
        string InfoMessage { get; set; }
        ReturnStatus Status { get; set; }
        DateTime ServerDate { get; set; }
        string Email { get; set; }
        string FullName { get; set; }
    }

    public class LicenseInfo : ILicenseInfo
    {
        public DateTime NewExpiryDate { get; set; } = DateTime.MinValue;
        public string NewFeatures { get; set; }
        public int NewFloatingSeats { get; set; } = -1;
        public string ComputerKey { get; set; }
        public EServerErrorCode ServerErrorCode { get; set; }
        public string ErrorMessage { get; set; } = string.Empty;
        public string InfoMessage { get; set; } = string.Empty;
        public ReturnStatus Status { get; set; } = ReturnStatus.Failure;
        public DateTime ServerDate { get; set; }
        public string Email { get; set; }
        public string FullName { get; set; }
    }

    public interface IQlmProductProperties
    {
    }

    public class QlmLicense
    {
        internal const string Refused = "The licence library is not available: the key is refused.";
        internal const string NoServer = "The licence server is not available.";

        public ELicenseEngineLibrary LicenseEngineLibrary { get; set; }
        public string PublicKey { get; set; }
        public string RsaPublicKey { get; set; }
        public string CommunicationEncryptionKey { get; set; }
        public string DefaultWebServiceUrl { get; set; }
        public EStoreKeysTo StoreKeysLocation { get; set; }
        public EStoreKeysOptions StoreKeysOptions { get; set; }
        public bool ValidateOnServer { get; set; }
        public bool PublishAnalytics { get; set; }
        public bool EvaluationPerUser { get; set; }
        public bool EnableMultibyte { get; set; }
        public bool ExpiryDateRoundHoursUp { get; set; }
        public bool EnableSoapExtension { get; set; }
        public bool EnableClientLanguageDetection { get; set; }
        public bool LimitTerminalServerInstances { get; set; }
        public bool FavorMachineLevelLicenseKey { get; set; }
        public string LogFile { get; set; }
        public bool UseProxyServer { get; set; }
        public string ProxyUser { get; set; }
        public string ProxyPassword { get; set; }
        public string ProxyDomain { get; set; }
        /// <summary>
        /// These read-only values are fixed here whatever key was checked, whereas the library
        /// reports them for the last validated key.
        /// </summary>
        public string EvaluationLicenseKey => null;
        public int DaysLeft => 0;
        public int NumberOfLicenses => 0;
        public ELicenseType LicenseType => ELicenseType.Permanent;
        public int ProductID { get; private set; }
        public string ProductName { get; private set; }
        public int MajorVersion { get; private set; }
        public int MinorVersion { get; private set; }
        public string ApplicationVersion => MajorVersion + "." + MinorVersion;

        /// <summary>
        /// Only the product identity is kept; the encryption key and GUID arguments are ignored
        /// here, while the library needs them to check keys.
        /// </summary>
        public void DefineProduct(int productId, string productName, int majorVersion, int minorVersion, string encryptionKey, string guid)
        {
            ProductID = productId;
            ProductName = productName;
            MajorVersion = majorVersion;
            MinorVersion = minorVersion;
        }

        public void LoadSettings(string settingsFile) { }

        public bool ValidateSettingsFile(string settingsFile, ref string errorMessage)
        {
            errorMessage = Refused;
            return false;
        }

        /// <summary>No key is ever stored, so none is read.</summary>
        public bool ReadKeys(ref string licenseKey, ref string activationKey)
        {
            licenseKey = null;
            activationKey = null;
            return false;
        }

        /// <summary>
        /// Nothing is stored in this stub, so ReadKeys still finds no key afterwards; the library
        /// saves the keys to the place chosen by StoreKeysLocation and StoreKeysOptions.
        /// </summary>
        public void StoreKeys(string licenseKey, string activationKey) { }

        public void DeleteKeys() { }

        public void DeleteKeys(ref string licenseKey)
        {
            licenseKey = null;
        }

        public string ValidateLicenseEx(string licenseKey, string computerId) => Refused;

        public string ValidateLicenseEx3(string licenseKey, ELicenseBinding binding, bool a, bool b) => Refused;

        /// <summary>
        /// The binding argument is ignored and the machine name is returned for every binding,
        /// whereas the library builds the ID from the binding asked for.
        /// </summary>
        public string GetComputerID(ELicenseBinding binding) => Environment.MachineName;

        public ELicenseStatus GetStatus() => ELicenseStatus.EKeyInvalid;

        public bool IsEvaluation() => false;

        public bool IsFeatureEnabledEx(int featureSet, int feature) => false;

        public bool ValidateLicenseOnServerEx2(string url, string licenseKey, string activationKey, string computerId, string computerName, bool flag, ref ILicenseInfo licenseInfo, ref EServerErrorCode serverError, ref string statusMessage)
        {
            statusMessage = NoServer;
            return false;
        }

        public bool PingEx(string url, ref string response, ref DateTime serverDate)
        {
            response = NoServer;
            return false;
        }

        public void ReactivateLicense(string url, string licenseKey, string computerId, ref string response)
        {
            response = string.Empty;
        }

        public void ActivateLicense(string url, string licenseKey, string computerId, string computerName, string customerName, string customerEmail, ref string response)
        {
            response = string.Empty;
        }

        public void ReleaseLicense(string url, string licenseKey, string activationKey, ref string response)
        {
            response = string.Empty;
        }

        public bool ParseResults(string response, ref ILicenseInfo licenseInfo, ref string errorMessage)
        {
            errorMessage = NoServer;
            if (licenseInfo != null)
            {
                licenseInfo.ErrorMessage = NoServer;
            }
            return false;
        }

        public string GetLatestVersion(string url, int productId, int majorVersion, int minorVersion, ref string downloadUrl, ref string releaseNotes, ref string errorMessage)
        {
            errorMessage = NoServer;
            return string.Empty;
        }

        public DataSet GetCustomerEmails(string url) => new DataSet();

        public void GetDataSet(string url, string query, ref string dataSet, ref string information)
        {
            dataSet = string.Empty;
            information = NoServer;
        }

        public void WriteProductPropertiesFile(string licenseKey, string filePath, ref string errorMessage)
        {
            errorMessage = Refused;
        }

        public IQlmProductProperties ReadProductPropertiesFile(string filePath, ref string errorMessage)
        {
            errorMessage = Refused;
            return null;
        }
    }

    public class QlmAnalytics
    {
        public QlmAnalytics(QlmLicense license) { }

        public string ReadInstallID(ref string errorMessage) => null;

        public void WriteInstallID(string installId, ref string errorMessage) { }

        public string GetOperatingSystem() => Environment.OSVersion.ToString();

        public bool AddInstallEx(string appVersion, string os, string computerName, string computerId, string licenseKey, string activationKey, bool isEvaluation, string productName, int major, int minor, string customData1, string customData2, string customData3, ref string installId)
        {
            installId = null;
            return false;
        }

        public void UpdateInstallEx(string installId, string appVersion, string os, string computerName, string computerId, string licenseKey, string activationKey, bool isEvaluation, string productName, int major, int minor, string customData1, string customData2, string customData3) { }

        public void RemoveInstall(string installId, ref string errorMessage) { }
    }
}
