/*
 * Wraps a QlmLicense engine to validate, activate and release license keys for this product. It
 * also keeps a file of the activations it made and looks up the newest released version.
 * Construction creates the engine lazily through LicenseEngine, defines the product on it and
 * reads the stored keys. Validation methods then call ValidateLicenseEx and sort the returned
 * status bits, recording trial state in fields. Activation and release talk to the web service and
 * add or remove ActivationRecord entries through XmlPersistenceLicenseActivations when a file path
 * is set. The static KeySource is shared by every instance and decides which identifier
 * GetMachineIdentifier(false) returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using App.Localization;
using Licensing;
using log4net;
using QlmLicenseLib;

namespace QLM
{

    /// <summary>
    /// Class that wraps the Quick License Manager license validation subsystem.
    /// </summary>
    [ComVisible(false)][Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = false)]
    internal class LicenseValidator
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(LicenseValidator));

        #region License validation utility members

        private string m_sLogPath;
        private string m_licenseActivationFilePath;
        private QlmLicense m_License;

        /// <summary>
        /// Sent with every activation request in _activateWithKey, together with m_CustomerEmail;
        /// it defaults to a StringTable text until a caller sets it.
        /// </summary>
        private string m_CustomerName = StringTable.GetText41();

        internal string CustomerName
        {
            get { return m_CustomerName; }
            set { m_CustomerName = value; }
        }
        private string m_CustomerEmail = string.Empty;

        internal string CustomerEmail
        {
            get { return m_CustomerEmail; }
            set { m_CustomerEmail = value; }
        }

        internal string LogFile
        {
            get { return m_sLogPath; }
            // Setting the path after the engine exists pushes it into the engine. Before that,
            // LicenseEngine copies it when it creates the engine.
            set
            {
                m_sLogPath = value;
                if (m_License != null)
                    m_License.LogFile = m_sLogPath;
            }
        }

        private bool m_hasTrialLicense;
        private bool m_noEvaluation = true;
        /// <summary>
        /// Stays -1 until _checkLicenseStatus sees an evaluation status that is not blocked.
        /// </summary>
        private int m_iEvalDays = -1;
        private int m_iLicenseActivations;
        private string m_sFeature = string.Empty;
        private Version m_ApplicationVersion;
        private const int LMS_SERVER = 2;
        /// <summary>
        /// Starts at LMS_SERVER (2). _validateWithCredentials sets it to 1 after an alternate-id
        /// success, and ResetKeySource puts it back to 2. Because the field is static, a change
        /// made by one instance affects all of them.
        /// </summary>
        internal static int KeySource = LMS_SERVER;

        /// <summary>
        /// QlmLicense object that provides access to the Quick License Manager .NET library.
        /// </summary>
        internal QlmLicense LicenseEngine
        {
            get 
            {
                // The engine is created and configured once; the encryption key and web service
                // URL come from ProductConfig at that moment.
                if (m_License == null)
                {
                    m_License = new QlmLicense();
                    if (!string.IsNullOrEmpty(LogFile))
                        m_License.LogFile = LogFile;
                    m_License.CommunicationEncryptionKey = ProductConfig.GetSecondSetting();
                    m_License.DefaultWebServiceUrl = ProductConfig.GetThirdSetting();
                    m_License.StoreKeysLocation = (EStoreKeysTo)0;
                }

                return m_License; 
            }
        }

        #endregion

        internal static void ResetKeySource()
        {
            KeySource = LMS_SERVER;
        }

        /// <summary>
        /// All public constructors pass enum value 3 down to the private constructor, which
        /// replaces it before use.
        /// </summary>
        internal LicenseValidator() : this(string.Empty, string.Empty)
        {
        }
        
        internal LicenseValidator(string sLogPath) : this(string.Empty, sLogPath)
        {
        }

        internal LicenseValidator(string licenseActivationFilePath, string sLogPath) :
            this(licenseActivationFilePath, sLogPath, (EStoreKeysOptions)3)
        {
        }
        
        private LicenseValidator(string licenseActivationFilePath, string sLogPath, EStoreKeysOptions eStoreKeysOption)
        {
            logger.DebugFormat("EStoreKeysOptions: {0}", eStoreKeysOption);

            // The incoming option is overridden with 1, so the argument only shows up in the first
            // debug line.
            eStoreKeysOption = (EStoreKeysOptions)1;

            logger.DebugFormat("EStoreKeysOptions override: {0}", eStoreKeysOption);

            // Both fields are set before the first LicenseEngine access, so the engine created
            // here picks up the log path.
            this.m_licenseActivationFilePath = licenseActivationFilePath;
            this.m_sLogPath = sLogPath;

            // Define product metadata.
            //
            LicenseEngine.DefineProduct(ProductConfig.GetMajorVersion(), 
                ProductConfig.GetFourthSetting(), 
                ProductVersion.Major,
                ProductVersion.Minor, 
                ProductConfig.GetFifthSetting(), 
                ProductConfig.GetSixthSetting());

            LicenseEngine.PublicKey = ProductConfig.GetSeventhSetting();

            // Configure how keys are read and stored.
            //
            LicenseEngine.StoreKeysOptions = eStoreKeysOption;
            
            LicenseEngine.DefaultWebServiceUrl = ProductConfig.GetThirdSetting();

            // This is a process-wide ServicePointManager setting: from here on, HTTP requests in
            // the whole application stop sending the Expect: 100-continue header.
            ServicePointManager.Expect100Continue = false;

            string sLicenseKey = StringTable.GetText44();
            string sActivationKey = StringTable.GetText44();

            // Read keys.
            //
            LicenseEngine.ReadKeys(ref sLicenseKey, ref sActivationKey);
        }

        #region Public Members

        /// <summary>
        /// Key that stands for a trial user.
        /// </summary>
        internal static string GetDefaultKey()
        {
            // The default key stands for the trial user. _checkLicenseStatus and ReleaseRecord
            // treat it specially, and it is stored again after a release.
            return ProductConfig.GetFirstSetting();
        }

        /// <summary>
        /// Test if string license user represents the trial user.
        /// </summary>
        internal static bool IsDefaultKey(string strLicenseUser)
        {
            // The comparison uses == on strings, so a match must be exact and case-sensitive.
            return (strLicenseUser == GetDefaultKey());
        }

        internal void ConfigureProxy(string strProxyDomain, string strProxyUser, string strProxyPassword)
        {
            // Applies only when a domain or a user is given; with both empty, the engine keeps
            // whatever proxy settings it already had. _activateWithKey later calls
            // SetProxyFromProductSettings, which can overwrite these values.
            if (!string.IsNullOrEmpty(strProxyDomain) || !string.IsNullOrEmpty(strProxyUser))
            {
                LicenseEngine.ProxyDomain = strProxyDomain;
                LicenseEngine.ProxyUser = strProxyUser;
                LicenseEngine.ProxyPassword = strProxyPassword;

                LicenseEngine.UseProxyServer = true;
            }
        }

        /// <summary>
        /// Validates a license, also returning if license is an evaluation license.
        /// </summary>
        /// <param name="isEval">If license is valid, was this an evaluation license?</param>
        /// <param name="strLicenseUser">The email address or name where the key was issued to.</param>
        /// <param name="strLicenseActivationKey">The license key.</param>
        /// <returns>Returns <code>True</code> if successful, <code>False</code> if the license is not valid.</returns>
        internal bool ValidateWithCredentials(ref bool isEval, string strLicenseUser, string strLicenseActivationKey)
        {
            return _validateWithCredentials(ref isEval, strLicenseUser, strLicenseActivationKey);
        }

        private bool _validateWithCredentials(ref bool isEval, string strLicenseUser, string strLicenseActivationKey)
        {
            // isEval is reset first, so a caller never sees a stale value from an earlier call,
            // even when this method throws.
            isEval = false;
            bool bResult = false;

            // Defaults
            //
            string ActivationKey = null;
            string productEmail = null;    // Email that was licensed against.
            string LicenseUser = null;       // Licensee
            
            try
            {
                // productEmail takes the user argument and LicenseUser takes the activation key
                // argument; each stays null when its argument is empty.
                if(!string.IsNullOrEmpty(strLicenseUser))
                    productEmail = strLicenseUser;
                
                if (!string.IsNullOrEmpty(strLicenseActivationKey))
                    LicenseUser = strLicenseActivationKey;
                
                bool emptyEmail = String.IsNullOrEmpty(productEmail);
                bool emptyUser = String.IsNullOrEmpty(LicenseUser);

                bool matchTrial = false;
                string trialMatched = String.Empty;
                // Either value matching any extra item exactly (ordinal comparison) counts as a
                // trial; the first match wins and ends the loop.
                foreach(string trial in ProductConfig.GetExtraItems())
                {
                    if(String.Equals(LicenseUser, trial, StringComparison.Ordinal))
                    {
                        trialMatched = trial;
                        matchTrial = true;
                        break;
                    }
                    if(String.Equals(productEmail, trial, StringComparison.Ordinal))
                    {
                        trialMatched = trial;
                        matchTrial = true;
                        break;
                    }
                }

                logger.Debug(string.Format(StringTable.GetText45(), (emptyEmail ? StringTable.GetText46() : productEmail)));
                logger.Debug(string.Format(StringTable.GetText47(), (emptyUser ? StringTable.GetText46() : LicenseUser)));
                
                if(matchTrial)
                {
                    logger.Debug(String.Format(StringTable.GetText48(), trialMatched, GetDefaultKey()));
                }

                // When both inputs are empty or a trial item matched, the default key becomes the
                // user. _checkLicenseStatus then drops the activation key, so validation runs on
                // the default key alone.
                if(((emptyEmail && emptyUser) || matchTrial))
                {
                    ActivationKey = string.Empty;
                    productEmail = GetDefaultKey();
                }
                
                // The first try uses Environment.MachineName. If IsFeatureEnabledEx(0, 1) is false
                // afterwards, validation runs again with the identifier that KeySource selects,
                // and that result replaces the first.
                ActivationKey = GetMachineIdentifier(true);
                bResult = CheckLicenseStatus(productEmail, LicenseUser, ActivationKey, ref isEval);
                if (!LicenseEngine.IsFeatureEnabledEx(0, 1))
                {
                    ActivationKey = GetMachineIdentifier(false);
                    bResult = CheckLicenseStatus(productEmail, LicenseUser, ActivationKey, ref isEval);
                }

                // As a last resort, validation runs against GetAlternateId. If that succeeds,
                // KeySource becomes 1, so later GetMachineIdentifier(false) and
                // GetFallbackIdentifier calls return the alternate id until ResetKeySource runs.
                if (!bResult)
                {
                    bool _isEvaluation = false;
                    if (CheckLicenseStatus(productEmail, LicenseUser, GetAlternateId(), ref _isEvaluation))
                    {
                        KeySource = 1;
                        bResult = true;
                        isEval = _isEvaluation;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including InvalidLicenseKeyException from _checkLicenseStatus, is
                // logged and rewrapped. After the label, the message lists the default key,
                // productEmail, LicenseUser, ActivationKey and the original message, in that
                // order.
                logger.Error("There was a problem while validating a license.", ex);
                bResult = false;
                throw new InvalidLicenseKeyException(
                    string.Format(SystemInfoLabels.TenthLabel + "Support Data>>>{4}\n{1}\n{2}\n{3}\n{0}"
                    , ex.Message, productEmail, LicenseUser, ActivationKey, GetDefaultKey()), ex);
            }
            
            return bResult;
        }

        /// <summary>
        /// Runs the same two-step identifier check as _validateWithCredentials, but without trial
        /// mapping and without the alternate-id step.
        /// </summary>
        internal bool CheckLicenseWithFallback(string strLicenseUser, string strLicenseActivationKey, ref bool isEvaluation)
        {
            bool bResult = false;
            string computerId = GetMachineIdentifier(true);
            bResult = CheckLicenseStatus(strLicenseUser, strLicenseActivationKey, computerId, ref isEvaluation);
            if (!LicenseEngine.IsFeatureEnabledEx(0, 1))
            {
                computerId = GetMachineIdentifier(false);
                bResult = CheckLicenseStatus(strLicenseUser, strLicenseActivationKey, computerId, ref isEvaluation);
            }
            return bResult;
        }

        internal bool CheckLicenseStatus(string strLicenseUser, string strLicenseActivationKey, string computerId, ref bool isEvaluation)
        {
            return _checkLicenseStatus(strLicenseUser, strLicenseActivationKey, computerId, ref isEvaluation);
        }

        private bool _checkLicenseStatus(string strLicenseUser, string strLicenseActivationKey, string computerId, ref bool isEvaluation)
        {
            bool bLicenseKeyValid = false;
            isEvaluation = false;

            // For the default (trial) user any activation key is ignored, so validation uses the
            // user string and SaveKeys below stores null as the activation key.
            if (IsDefaultKey(strLicenseUser))
            {
                strLicenseActivationKey = null;
            }

            // The activation key is validated when present; the user string is used only if the
            // key is empty. Example: user "a" with key "" validates "a"; both empty returns false
            // without calling the engine.
            string strLicenseUserValid = strLicenseActivationKey;

            if (string.IsNullOrEmpty(strLicenseUserValid))
            {
                strLicenseUserValid = strLicenseUser;
                if (string.IsNullOrEmpty(strLicenseUserValid))
                {
                    return false;
                }
            }
            // Remove spaces
            //
            strLicenseUserValid = SystemInfo.NormalizeName(strLicenseUserValid);
            // If normalization leaves nothing, the call throws as an invalid key instead of
            // returning false.
            if (string.IsNullOrEmpty(strLicenseUserValid))
            {
                throw new InvalidLicenseKeyException(SystemInfoLabels.EleventhLabel);
            }

            LicenseEngine.ValidateLicenseEx(strLicenseUserValid, computerId);

            // The status is a bit set that the helpers below read after ValidateLicenseEx has run.
            int status = (int)this.LicenseEngine.GetStatus();

            // Bit 1024 only shows a message box, and only while IsFeatureEnabledEx(0, 1) is true;
            // it does not change the result.
            if (LicenseEngine.IsFeatureEnabledEx(0, 1) && SystemInfo.HasFlags(status, 1024))
            {
                MessageBox.Show(SystemInfoLabels.FifteenthLabel);
            }

            // The order settles overlapping bits: any error bit beats evaluation, and evaluation
            // beats valid. Example: status 6 (2|4) takes the evaluation branch, and status 10
            // (2|8) is an error. A status with none of these bits leaves the result false.
            if (IsErrorStatus(status))
            {
                bLicenseKeyValid = false;
            }
            else if (IsEvaluationStatus(status))
            {
                m_hasTrialLicense = true;
                // A blocked evaluation is rejected; otherwise the engine's DaysLeft is cached for
                // the DaysLeft property.
                if (IsBlockedStatus(status))
                {
                    bLicenseKeyValid = false;
                    m_noEvaluation = true;
                }
                else
                {
                    bLicenseKeyValid = true;
                    m_iEvalDays = LicenseEngine.DaysLeft;
                }
            }
            else if (IsValidStatus(status))
            {
                m_hasTrialLicense = false;
                bLicenseKeyValid = true;
            }

            // On success, a trial license type only sets isEvaluation; any other type stores the
            // user and activation key through SaveKeys.
            if (bLicenseKeyValid)
            {
                if (IsTrialLicense(LicenseEngine))
                {
                    isEvaluation = true;
                }
                else
                {
                    SaveKeys(strLicenseUser, strLicenseActivationKey);
                }
            }

            return bLicenseKeyValid;
        }

        /// <summary>
        /// Activates a license key for this computer.
        /// </summary>
        internal ActivationResult ActivateLicense2(string licenseKey)
        {
            // The two status checks choose the identifier to activate with: the machine name, or
            // the KeySource-chosen id when IsFeatureEnabledEx(0, 1) is false after the first
            // check.
            string computerName = GetComputerName();
            string computerId = GetMachineIdentifier(true);
            bool isEvaluation = false;
            CheckLicenseStatus(licenseKey, StringTable.GetText44(), computerId, ref isEvaluation);
            if (!LicenseEngine.IsFeatureEnabledEx(0, 1))
            {
                computerId = GetMachineIdentifier(false);
                CheckLicenseStatus(licenseKey, StringTable.GetText44(), computerId, ref isEvaluation);
            }
            return ActivateWithKey(computerId, computerName, licenseKey);
        }

        internal ActivationResult ActivateWithKey(string computerId, string computerName, string licenseKey)
        {
            return _activateWithKey(computerId, computerName, licenseKey);
        }

        private ActivationResult _activateWithKey(string computerId, string computerName, string licenseKey)
        {
            // Normalization runs before the try, so an empty key throws InvalidLicenseKeyException
            // directly instead of LicenseActivationException.
            licenseKey = SystemInfo.NormalizeName(licenseKey);
            if (String.IsNullOrEmpty(licenseKey))
            {
                throw new InvalidLicenseKeyException(SystemInfoLabels.EleventhLabel);
            }
            ActivationResult activationStatus = null;
            try
            {
                string strInformation = string.Empty;
                // When application settings exist, their proxy values replace anything set through
                // ConfigureProxy.
                SetProxyFromProductSettings(LicenseEngine);

                // The server reply comes back by ref in strInformation; ParseResults then turns it
                // into licenseInfo and errorMessage.
                LicenseEngine.ActivateLicense(
                    ProductConfig.GetThirdSetting(), licenseKey, computerId, computerName, 
                    this.CustomerName, this.CustomerEmail, ref strInformation);

                ILicenseInfo licenseInfo = new LicenseInfo();
                string errorMessage = string.Empty;
                bool bSuccess = LicenseEngine.ParseResults(strInformation, ref licenseInfo, ref errorMessage);

                // The computer identifier is passed in the slot that ActivationResult exposes as
                // LicenseKey.
                activationStatus = new ActivationResult(computerId, strInformation, errorMessage, licenseInfo, bSuccess);

                // A record is added only for a successful activation and only when the constructor
                // received a file path. It takes the ComputerKey from the parsed reply and uses
                // the server date as the activation date.
                if (activationStatus.IsSuccess && !string.IsNullOrEmpty(m_licenseActivationFilePath))
                {
                    using (XmlPersistenceLicenseActivations oBase = new XmlPersistenceLicenseActivations(this.m_licenseActivationFilePath))
                    {
                        ActivationRecord vItem = new ActivationRecord(computerName, computerId, licenseKey, activationStatus.LicenseInfo.ComputerKey,
                            ProductVersion.Major, ProductVersion.Minor, licenseInfo.ServerDate, licenseInfo.Email, 
                            licenseInfo.FullName, LicenseEngine.ProductID, ProductConfig.GetSixthSetting());
                        oBase.SharedData.Records.Add(vItem);
                    }
                }
            }
            catch (Exception exHelper)
            {
                // Any failure in the request, the parsing or the file access is rewrapped with the
                // original message formatted into the label.
                throw new LicenseActivationException(String.Format(SystemInfoLabels.TwelfthLabel, exHelper.Message), exHelper);
            }

            return activationStatus;
        }

        /// <summary>
        /// Remove the stored license keys.
        /// </summary>
        internal bool RemoveKeys()
        {
            return _removeKeys();
        }

        private bool _removeKeys()
        {
            // Engine exceptions propagate; when DeleteKeys returns normally, the result is always
            // true.
            LicenseEngine.DeleteKeys();
            return true;
        }
        
        /// <summary>
        /// Release all file-persisted activations.
        /// </summary>
        internal bool ValidateStoredLicenses()
        {
            // Runs the full release pass and drops its report and log flag, returning only the
            // success value.
            string information = string.Empty;
            bool bMgLog;
            return ValidateStoredLicensesReport(out information, out bMgLog);
        }
        
        internal bool ValidateStoredLicensesReport(out string information, out bool bMgLog)
        {
            return _validateStoredLicensesReport(out information, out bMgLog);
        }

        private bool _validateStoredLicensesReport(out string information, out bool bMgLog)
        {
            bMgLog = true;
            information = string.Empty;

            // Create a log of all activations released.
            //
            StringBuilder sbLog = new StringBuilder();

            // Records are released only when the path is set and the file exists. If either is
            // missing, the checks after this block throw, with information already set to the same
            // error text.
            if (!string.IsNullOrEmpty(m_licenseActivationFilePath) && File.Exists(m_licenseActivationFilePath))
            {
                using (XmlPersistenceLicenseActivations oBase = new XmlPersistenceLicenseActivations(m_licenseActivationFilePath))
                {
                    var listRemove = new List<ActivationRecord>();
                    // Each record is released on its own; a failure is logged with the exception
                    // text and that record stays in the list. Successes are collected in
                    // listRemove and removed after the loop, because the list cannot change while
                    // it is being enumerated.
                    foreach (ActivationRecord vItem in oBase.SharedData.Records)
                    {
                        sbLog.AppendLine(String.Format(SystemInfoLabels.FirstLabel, vItem.ComputerId));

                        string vLogItemResult = string.Empty;
                        try
                        {
                            // bMgLog is overwritten on every call, so after the loop it reflects
                            // the last record processed.
                            ReleaseRecord(vItem, out vLogItemResult, out bMgLog);
                            
                            sbLog.AppendLine(vLogItemResult);

                            listRemove.Add(vItem);
                        }
                        catch (Exception exHelper)
                        {
                            sbLog.AppendLine(string.Format(SystemInfoLabels.SecondLabel, exHelper.Message));
                            sbLog.AppendLine(exHelper.ToString());

                            sbLog.AppendLine(vLogItemResult);
                        }
                        sbLog.AppendLine(StringTable.GetText51());
                    }

                    foreach(var vItem in listRemove)
                    {
                        sbLog.AppendLine(string.Format(SystemInfoLabels.ThirdLabel, vItem.ComputerId));
                        oBase.SharedData.Records.Remove(vItem);
                    }

                    // Store the entire log, regardless of error.
                    //
                    information = sbLog.ToString();
                }
            }

            if (string.IsNullOrEmpty(m_licenseActivationFilePath))
            {
                information = SystemInfoLabels.ThirteenthLabel;
                throw new LicenseOperationException(information);
            }

            if (!File.Exists(m_licenseActivationFilePath))
            {
                information = String.Format(SystemInfoLabels.FourteenthLabel, m_licenseActivationFilePath);
                throw new LicenseOperationException(information);
            }
            // KeySource goes back to LMS_SERVER whenever the pass finishes without these throws; a
            // failed individual release does not make the method return false.
            ResetKeySource();
            return true;
        }

        /// <summary>
        /// How many are licensed?
        /// </summary>
        /// <returns></returns>
        internal int GetLicenseCount()
        {
            return LicenseEngine.NumberOfLicenses;
        }

        /// <summary>
        /// Release the activation of a license key on this computer and drop it from XML persistence storage.
        /// </summary>
        /// <param name="licenseKey">License key.</param>
        /// <param name="information">OUT information that, success or failure, the release process may provide.</param>
        internal bool SyncLicenseRecord(string licenseKey, out string information, out bool bMgLog)
        {
            return _syncLicenseRecord(licenseKey, out information, out bMgLog);
        }
        
        private bool _syncLicenseRecord(string licenseKey, out string information, out bool bMgLog)
        {
            bMgLog = true;
            GetComputerName();

            // Chooses the identifier the same way ActivateLicense2 does: the machine name first,
            // then the KeySource-chosen id when IsFeatureEnabledEx(0, 1) is false.
            string activationKey = GetMachineIdentifier(true);
            bool isEvaluation = false;
            CheckLicenseStatus(licenseKey, StringTable.GetText44(), activationKey, ref isEvaluation);
            if (!LicenseEngine.IsFeatureEnabledEx(0, 1))
            {
                activationKey = GetMachineIdentifier(false);
                CheckLicenseStatus(licenseKey, StringTable.GetText44(), activationKey, ref isEvaluation);
            }

            information = string.Empty;
            bool bReleasedUnmatched = false;
            bool bReleasedMatched = false;
            string informationUnmatched = string.Empty;
            string informationMatched = string.Empty;
            bool bSameDesiredActivation = false;
            
            // Only the first record with this key and this computer name is released. Removing it
            // inside the foreach works only because the loop breaks right after.
            if (!string.IsNullOrEmpty(m_licenseActivationFilePath))
            {
                using (XmlPersistenceLicenseActivations oBase = new XmlPersistenceLicenseActivations(m_licenseActivationFilePath))
                {
                    foreach (ActivationRecord vItem in oBase.SharedData.Records)
                    {
                        if ((vItem.ActivationKey == licenseKey) && (vItem.ComputerName == GetComputerName()))
                        {
                            try
                            {
                                // Records whether that stored record already uses the identifier
                                // selected above; if it does, no extra release is attempted below.
                                bSameDesiredActivation = string.Equals(vItem.ComputerId, activationKey, StringComparison.Ordinal);
                                bReleasedMatched = ReleaseRecord(vItem, out informationMatched, out bMgLog);
                            }
                            catch (Exception exHelper)
                            {
                                // Failures are kept as type|message text, appended on a new line
                                // after any text that is already there.
                                string exError = exHelper.GetType().ToString() + "|" + exHelper.Message;
                                if (string.IsNullOrEmpty(informationMatched))
                                {
                                    informationMatched = exError;
                                }
                                else
                                {
                                    informationMatched = informationMatched + Environment.NewLine + exError;
                                }
                                bReleasedMatched = false;
                            }

                            if (bReleasedMatched)
                            {
                                oBase.SharedData.Records.Remove(vItem);
                            }

                            logger.DebugFormat("Attempt unmatched activation, no results expected:{0}", informationMatched);

                            // Stop at same product, same computer
                            //
                            break;
                        }
                    }
                }
            }

            // When no stored record used the current identifier, a temporary record for that
            // identifier is also released, with an empty computer key. Example: the stored record
            // has ComputerId "A" and the current identifier is "B"; "A" is released from the file
            // entry and "B" through this record.
            if (!bSameDesiredActivation)
            {
                try
                {
                    ActivationRecord vItem = new ActivationRecord(licenseKey, string.Empty, activationKey, GetComputerName());
                    bReleasedUnmatched = ReleaseRecord(vItem, out informationUnmatched, out bMgLog);
                }
                catch (Exception exHelper)
                {
                    string exError = exHelper.GetType().ToString() + "|" + exHelper.Message;
                    if (string.IsNullOrEmpty(informationUnmatched))
                    {
                        informationUnmatched = exError;
                    }
                    else
                    {
                        informationUnmatched = informationUnmatched + Environment.NewLine + exError;
                    }
                    bReleasedUnmatched = false;
                }
                logger.DebugFormat(StringTable.GetText53(), informationUnmatched);
            }

            // The method succeeds if either release worked. Messages are joined with the matched
            // text first and the unmatched text second, separated by a newline when both exist.
            bool bReleased = bReleasedUnmatched || bReleasedMatched;
            if (!string.IsNullOrEmpty(informationUnmatched) || !string.IsNullOrEmpty(informationMatched))
            {
                if (!string.IsNullOrEmpty(informationMatched))
                {
                    information = informationMatched;
                }
                if (!string.IsNullOrEmpty(informationUnmatched))
                {
                    if (!string.IsNullOrEmpty(information))
                    {
                        information = information + Environment.NewLine;
                    }
                    information = information + informationUnmatched;
                }
            }

            // After any successful release, KeySource is reset and the default (trial) key is
            // stored with no activation key.
            if (bReleased)
            {
                ResetKeySource();
                SaveKeys(GetDefaultKey(), null);
            }

            return bReleased;
        }

        private bool ReleaseRecord(ActivationRecord item, out string information, out bool bMgLog)
        {
            bMgLog = true;
            information = string.Empty;

            ILicenseInfo vLicenseInfo = null;

            // The record's ActivationKey is sent as the license key and its ComputerId as the
            // computer identifier.
            string licenseUser = item.ActivationKey;
            string activationKey = item.ComputerId;

            // For an empty key or the default key nothing is sent: the method returns false and
            // clears bMgLog. These are the only paths that set bMgLog to false.
            if (string.IsNullOrEmpty(licenseUser))
            {
                information = SystemInfoLabels.FourthLabel;
                bMgLog = false;
                return false;
            }

            if (IsDefaultKey(licenseUser))
            {
                information = SystemInfoLabels.FifthLabel;
                bMgLog = false;
                return false;
            }

            string errorMessage = string.Empty;

            try
            {
                string result = string.Empty;
                
                // Release a license for a computer key
                //
                LicenseEngine.ReleaseLicense(LicenseEngine.DefaultWebServiceUrl, licenseUser, activationKey, ref result);

                // Unpack the return message.
                //
                vLicenseInfo = new LicenseInfo();
                // ParseResults takes vLicenseInfo by ref and may replace it, which is why it is
                // checked for null below.
                LicenseEngine.ParseResults(result, ref vLicenseInfo, ref errorMessage);
                information = string.Concat(information, errorMessage);
            }
            catch (Exception exHelper)
            {
                // Failures in the request or in parsing are rethrown with the identifier and the
                // original message formatted into the label.
                throw new LicenseOperationException(string.Format(SystemInfoLabels.SeventhLabel,
                    activationKey, exHelper.Message), exHelper);
            }

            if (vLicenseInfo == null)
            {
                throw new LicenseOperationException(string.Format(SystemInfoLabels.EighthLabel, activationKey));
            }

            // Does the web service allow a deactivation to succeed?
            //
            if ((vLicenseInfo.Status == (ReturnStatus)0) || (vLicenseInfo.ErrorMessage.Contains(StringTable.GetText54()))|| (vLicenseInfo.ErrorMessage.Contains("already")))
            {
                // A status of 0, or an error message that contains the StringTable text or
                // "already", counts as released. Every other outcome throws instead of returning
                // false.
                return true;
            }

            // When the reply carried no error message, a fixed label is used instead.
            if (string.IsNullOrEmpty(errorMessage))
            {
                throw new LicenseOperationException(SystemInfoLabels.SixthLabel);
            }

            throw new LicenseOperationException(errorMessage);
        }

        internal VersionInfo GetVersionInfo()
        {
            return GetLatestAppVersion();
        }

        private VersionInfo GetLatestAppVersion()
        {
            VersionInfo retVal = null;

            try
            {
                string downloadUrl = string.Empty;
                string releaseNotes = string.Empty;
                string errorMessage = string.Empty;
                // Sends the product and its local major and minor version. The service returns the
                // newest version string and fills the download URL, release notes and error
                // message by ref.
                string latestVersion = LicenseEngine.GetLatestVersion(LicenseEngine.DefaultWebServiceUrl,
                    ProductConfig.GetMajorVersion(), ProductVersion.Major, ProductVersion.Minor, ref downloadUrl, ref releaseNotes, ref errorMessage);
                
                var localVersion = ProductVersion;
                Version version = null;
                
                // An empty reply means no newer version is known, so the local version fills both
                // fields. Otherwise System.Version parses the string: "5.2.1" becomes 5.2.1, while
                // text like "5.x", or a null reply, throws and ends in VersionCheckException.
                if (latestVersion.Length > 0)
                {
                    version = new System.Version(latestVersion);
                }
                else
                {
                    version = localVersion;
                }

                retVal = new VersionInfo(localVersion, version, downloadUrl, releaseNotes);
            }
            catch (Exception exHelper)
            {
                throw new MailViewer.VersionCheckException(string.Format(SystemInfoLabels.NinthLabel, exHelper.Message), exHelper);
            }
            return retVal;
        }

        /// <summary>
        /// Product version, taking build and revision from the entry assembly file.
        /// </summary>
        internal Version ProductVersion
        {
            get
            {
                if (m_ApplicationVersion == null)
                {
                    try
                    {
                        Version fileVersion = GetVersionFromFile(Path.GetFileName(Assembly.GetEntryAssembly().Location));
                        m_ApplicationVersion = new Version(ProductConfig.GetMinorVersion(), ProductConfig.GetRevision(), fileVersion.Build, fileVersion.Revision);
                    }
                    catch
                    {
                        // If reading the file fails for any reason, a two-part version is used,
                        // and its Build and Revision are -1.
                        m_ApplicationVersion = new Version(ProductConfig.GetMinorVersion(), ProductConfig.GetRevision());
                    }
                }
                return m_ApplicationVersion;
            }
        }

        internal void SaveKeys(string licenseKey, string activationKey)
        {
            // Called with a null activation key by _checkLicenseStatus for the default user and by
            // _syncLicenseRecord after a release.
            LicenseEngine.StoreKeys(licenseKey, activationKey);
        }

        internal void LoadKeys(ref string strLicenseKey, ref string strActivationKey)
        {
            LicenseEngine.ReadKeys(ref strLicenseKey, ref strActivationKey);
        }
        
        /// <summary>
        /// Remove the stored license key.
        /// </summary>
        internal void ClearKeysAndLog()
        {
            string StrLicense = null;
            // DeleteKeys fills StrLicense by ref, and the value is only written to the debug log.
            LicenseEngine.DeleteKeys(ref StrLicense);
            logger.DebugFormat(StringTable.GetText56(), StrLicense);
        }

        internal DataSet GetCustomerEmails2()
        {
            return LicenseEngine.GetCustomerEmails(LicenseEngine.DefaultWebServiceUrl);
        }

        #endregion

        #region License key state methods

        internal static bool IsErrorStatus(int status)
        {
            // Any of bits 8, 16, 32, 128 or 256 counts as an error. Because of this, statuses that
            // IsGraceStatus (32) or IsLimitReachedStatus (256) accept are always errors here as
            // well.
            return SystemInfo.HasFlags(status, 8) ||
                SystemInfo.HasFlags(status, 16) ||
                SystemInfo.HasFlags(status, 32) ||
                SystemInfo.HasFlags(status, 256) ||
                SystemInfo.HasFlags(status, 128);
        }

        internal static bool IsEvaluationStatus(int status)
        {
            return SystemInfo.HasFlags(status, 4);
        }

        internal static bool IsGraceStatus(int status)
        {
            return SystemInfo.HasFlags(status, 32);
        }

        internal static bool IsLimitReachedStatus(int status)
        {
            return SystemInfo.HasFlags(status, 256);
        }
        
        internal static bool IsBlockedStatus(int status)
        {
            // Bit 64 is not part of IsErrorStatus; _checkLicenseStatus tests it only inside the
            // evaluation branch.
            return SystemInfo.HasFlags(status, 64);
        }
        
        internal static bool IsValidStatus(int status)
        {
            return SystemInfo.HasFlags(status, 2); 
        }

        internal static bool IsRevokedStatus(int status)
        {
            return SystemInfo.HasFlags(status, 512);
        }

        internal static bool IsTrialLicense(QlmLicense license)
        {
            return license.LicenseType == (ELicenseType)65;
        }

        #endregion

        #region Public properties

        internal bool IsEvaluation
        {
            // Set only by _checkLicenseStatus on an evaluation or valid status; an error status
            // leaves the previous value.
            get { return this.m_hasTrialLicense; }
        }
        
        internal bool IsBlocked
        {
            get { return this.m_noEvaluation; }
        }
        
        internal int DaysLeft
        {
            get { return this.m_iEvalDays; }
        }

        internal string StatusText
        {
            get { return this.m_sFeature; }
        }
        
        internal int InstanceCount
        {
            get { return this.m_iLicenseActivations; }
        }

        internal bool LimitTerminalServer
        {
            // Uses m_License directly; the constructor has already created it through
            // LicenseEngine.
            get { return m_License.LimitTerminalServerInstances; }
            set 
            {
                // Turning the limit on also sets FavorMachineLevelLicenseKey; turning it off
                // leaves that flag as it was.
                if (value)
                {
                    m_License.FavorMachineLevelLicenseKey = true;
                }
                m_License.LimitTerminalServerInstances = value;
            }
        }

        #endregion

        #region Static methods

        internal static string GetMachineIdentifier(bool useMachineName)
        {
            // true returns Environment.MachineName. false chooses by KeySource: GetSecondaryId
            // when it equals LMS_SERVER (2), otherwise GetAlternateId, as happens with 1 after the
            // alternate-id fallback.
            if (useMachineName)
            {
                return Environment.MachineName;
            }
            if (KeySource == LMS_SERVER)
            {
                return GetSecondaryId();
            }
            return GetAlternateId();
        }

        internal static string GetFallbackIdentifier()
        {
            // Gives the same choice as GetMachineIdentifier(false).
            if (KeySource == LMS_SERVER)
            {
                return GetSecondaryId();
            }
            return GetAlternateId();
        }

        internal static string ProcessValue(string value)
        {
            return ValueProcessor.Process(value);
        }

        internal static Version GetVersionFromFile(string fileName)
        {
            return SystemInfo.GetModuleVersion(fileName);
        }

        internal static string GetComputerName()
        {
            return SystemInfo.GetHostInfo();
        }

        internal static string GetAlternateId()
        {
            return SystemInfo.GetFingerprint();
        }

        internal static string GetSecondaryId()
        {
            return SystemInfo.GetUserAccount();
        }

        internal static string GetLegacyId()
        {
            return SystemInfo.GetMachineName();
        }

        internal static string GetFallbackKey()
        {
            return SystemInfo.GetOsVersion();
        }

        internal static string GetBackupId()
        {
            return SystemInfo.GetEnvironmentSetting();
        }

        internal static string FormatLicenseInfo(string title, string value, int status, string details)
        {
            return _formatLicenseInfo(title, value, status, details);
        }

        private static string _formatLicenseInfo(string title, string value, int status, string details)
        {
            // flags and labels are parallel arrays, so labels[i] names flags[i]. Bit 1 has no
            // label and never appears.
            int[] flags = { 2, 4, 8, 16, 32, 64, 128, 256, 512, 1024 };
            string[] labels =
            {
                StringTable.GetText59(), StringTable.GetText60(), StringTable.GetText61(), StringTable.GetText62(),
                StringTable.GetText63(), StringTable.GetText64(), StringTable.GetText65(), StringTable.GetText66(),
                StringTable.GetText67(), StringTable.GetText68()
            };

            // The output is the title, a separator, the value, an opening text, the labels of the
            // set bits joined by a separator, a closing text, then the details and a newline.
            // Example: status 6 lists the labels for 2 and 4 with one separator between them;
            // status 0 lists none.
            StringBuilder sb = new StringBuilder();
            sb.Append(title);
            sb.Append(StringTable.GetText51());
            sb.Append(value);
            sb.Append(StringTable.GetText57());

            bool hasEntry = false;
            for (int i = 0; i < flags.Length; i++)
            {
                if (!SystemInfo.HasFlags(status, flags[i]))
                {
                    continue;
                }
                if (hasEntry)
                {
                    sb.Append(StringTable.GetText58());
                }
                sb.Append(labels[i]);
                hasEntry = true;
            }

            sb.Append(StringTable.GetText69());
            sb.AppendLine(details);
            return sb.ToString();
        }

        private static bool GetDataFromService(QlmLicense license, string productName, out int features, out int days)
        {
            // The method always returns true; on any failure, features and days keep 0 and the
            // exception is only logged as a warning.
            days = 0;
            features = 0;

            using (Zaltenor.Toys.Log log = new Zaltenor.Toys.Log("GetDataFromService"))
            {
                try
                {
                    string contentsDataSet = string.Empty;
                    string information = string.Empty;
                    // Single quotes are doubled so the name stays inside the LIKE literal; for
                    // example, a'b becomes a''b.
                    string safeProductName = productName == null ? null : productName.Replace("'", "''");
                    license.GetDataSet(ProductConfig.GetThirdSetting(),
                        string.Concat("Select * from License where ProductName like '%", safeProductName,"%'"),
                        ref contentsDataSet, ref information);

                    DataSet ds = new DataSet("LicenseKeyData");
                    XmlTextReader xmlSR = new XmlTextReader(contentsDataSet, XmlNodeType.Document, null);
                    // DTD processing is prohibited and no resolver is set, so reading the reply
                    // cannot load a DTD or external entities.
                    xmlSR.DtdProcessing = DtdProcessing.Prohibit;
                    xmlSR.XmlResolver = null;
                    if (!string.IsNullOrEmpty(contentsDataSet))
                    {
                        ds.ReadXml(xmlSR);
                        // Only the first row of the first table is read. Non-numeric Days or
                        // Features values leave 0 through TryParse, and a missing column throws
                        // and is caught below.
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            DataRowCollection vRowCollection = ds.Tables[0].Rows;
                            if (vRowCollection != null && vRowCollection.Count > 0)
                            {
                                int.TryParse(vRowCollection[0]["Days"].ToString(), out days);
                                int.TryParse(vRowCollection[0]["Features"].ToString(), out features);
                            }
                        }
                    }
                }
                catch (Exception ex2)
                {
                    log.Warning("Sink exception when getting features and days.", ex2);
                }
            }

            return true;
        }
	
        private static void SetProxyFromProductSettings(QlmLicense licenseSource)
        {
            // With no settings object nothing changes. With the proxy disabled, the engine's proxy
            // fields are cleared, which also overrides values set through ConfigureProxy.
            if (Zaltenor.MV.AppContext.Settings != null)
            {
                if (Zaltenor.MV.AppContext.Settings.ActivationProxyEnabled)
                {
                    licenseSource.ProxyDomain = Zaltenor.MV.AppContext.Settings.ActivationProxyHost;
                    licenseSource.ProxyUser = Zaltenor.MV.AppContext.Settings.ActivationProxyUser;
                    licenseSource.ProxyPassword = Zaltenor.MV.AppContext.Settings.ActivationProxyPassword;
                }
                else
                {
                    licenseSource.ProxyDomain = string.Empty;
                    licenseSource.ProxyUser = string.Empty;
                    licenseSource.ProxyPassword = string.Empty;
                }
                licenseSource.UseProxyServer = Zaltenor.MV.AppContext.Settings.ActivationProxyEnabled;
            }
        }
        #endregion
    }
}
