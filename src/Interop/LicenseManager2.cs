/*
 * Validates, activates and reactivates a licence through the QlmLicense object it configures, and
 * records the outcome in fields that the Get methods expose. TryValidateLicense is the entry
 * point. It loads the stored keys, falling back to the evaluation key, and runs ValidateKeys to
 * turn the library status bits into the evaluation, expiry and online-check fields. When server
 * validation is on, it also checks with the web service and may call ReactivateOnline.
 * ReactivateOnline gets a new computer key, revalidates it through ValidateKeys and stores it only
 * when that passes. Other methods delete stored keys, read or write a product properties file
 * under My Documents, and register or remove an analytics install.
 */
using System;
using System.IO;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using App.Resources;
using QlmLicenseLib;

namespace Interop
{
    internal class LicenseManager2
    {
        /// <summary>
        /// The single library object that every method configures and queries; validation results
        /// are read from its status right after each validate call.
        /// </summary>
        protected QlmLicense license;

        /// <summary>
        /// Current licence key. Only a non-empty stored key or the evaluation key in
        /// TryValidateLicense replaces it, and neither ClearStoredKeys nor RemoveLicense clears it.
        /// </summary>
        protected string licenseKey;

        /// <summary>
        /// Current activation key. A stored key replaces it only when non-empty, and clearing or
        /// removing keys resets it to empty. ReactivateOnline stores a new key without updating
        /// this field, so the field keeps the old value until the next TryValidateLicense reads the
        /// store.
        /// </summary>
        protected string activationKey;

        protected bool isEvaluation;

        protected bool isEvaluationExpired;

        /// <summary>
        /// Stays -1 except when a validator finds an evaluation key that has not expired; it then
        /// takes the library's DaysLeft.
        /// </summary>
        protected int daysLeft = -1;

        /// <summary>
        /// Set by the validators when the status carries bit 32; TryValidateLicense then
        /// reactivates online if server validation is enabled.
        /// </summary>
        protected bool isOnlineCheckDue;

        protected string stringSettingOne = string.Empty;

        protected string stringSettingTwo = string.Empty;

        protected string stringSettingThree = string.Empty;

        protected string statusMessage = string.Empty;

        /// <summary>
        /// Filled by server validation or by ParseResults in ReactivateOnline, and keeps its last
        /// value when neither runs.
        /// </summary>
        protected EServerErrorCode serverError;

        /// <summary>
        /// Replaced with a fresh instance before each server call, so it reflects only the latest
        /// server response.
        /// </summary>
        protected ILicenseInfo licenseInfo = new LicenseInfo();

        /// <summary>
        /// Name of the properties file that TryWriteProperties and ReadProperties combine with the
        /// My Documents folder.
        /// </summary>
        protected string propertiesFileName = StringTable.CachedString0();

        /// <summary>
        /// Defines the product and its keys and sets the library options. ValidateOnServer is false
        /// here, so the server and reactivation branches of TryValidateLicense are skipped unless a
        /// caller enables it through GetLicense.
        /// </summary>
        internal LicenseManager2()
        {
            license = new QlmLicense();
            license.DefineProduct(13, StringTable.CachedString1(), 1, 0, StringTable.CachedString2(), StringTable.CachedString3());
            license.LicenseEngineLibrary = (ELicenseEngineLibrary)1;
            license.PublicKey = StringTable.CachedString4();
            license.RsaPublicKey = StringTable.CachedString5();
            license.CommunicationEncryptionKey = StringTable.CachedString6();
            license.DefaultWebServiceUrl = StringTable.CachedString7();
            license.StoreKeysLocation = (EStoreKeysTo)1;
            license.StoreKeysOptions = (EStoreKeysOptions)3;
            license.ValidateOnServer = false;
            license.PublishAnalytics = true;
            license.EvaluationPerUser = true;
            license.EnableMultibyte = true;
            license.ExpiryDateRoundHoursUp = true;
            license.EnableSoapExtension = true;
            license.EnableClientLanguageDetection = true;
            license.LimitTerminalServerInstances = false;
        }

        /// <summary>
        /// Builds the licence from a settings file instead of the built-in product definition.
        /// Throws with the library's message when the file fails ValidateSettingsFile.
        /// </summary>
        internal LicenseManager2(string settingsFile)
        {
            daysLeft = -1;
            stringSettingOne = string.Empty;
            stringSettingTwo = string.Empty;
            stringSettingThree = string.Empty;
            statusMessage = string.Empty;
            licenseInfo = new LicenseInfo();
            propertiesFileName = StringTable.CachedString0();
            license = new QlmLicense();
            license.LoadSettings(settingsFile);
            // Assigned after LoadSettings, so this value replaces any key the file supplied before
            // the file is validated.
            license.RsaPublicKey = StringTable.CachedString5();
            string errorMessage = default;
            if (!license.ValidateSettingsFile(settingsFile, ref errorMessage))
            {
                throw new System.Exception(errorMessage);
            }
        }

        /// <summary>
        /// Validates against an explicit computer ID using binding 2, which ValidateKeys routes to
        /// ValidateLicenseEx.
        /// </summary>
        internal virtual bool TryValidate(string computerID, ref bool needsActivation, ref string returnMsg)
        {
            return TryValidateLicense(computerID, (ELicenseBinding)2, ref needsActivation, ref returnMsg);
        }

        /// <summary>
        /// Passes an empty computer ID, which ValidateKeys fills from GetComputerID for the given
        /// binding. With binding 2 the empty ID is validated as it is.
        /// </summary>
        internal virtual bool TryValidateBinding(ELicenseBinding licenseBinding, ref bool needsActivation, ref string returnMsg)
        {
            return TryValidateLicense(string.Empty, licenseBinding, ref needsActivation, ref returnMsg);
        }

        /// <summary>
        /// Returns the local result, unless server validation is on. In that case a server
        /// rejection or the result of a reactivation can replace it. On failure, returnMsg carries
        /// the library or server message.
        /// </summary>
        internal virtual bool TryValidateLicense(string computerID, ELicenseBinding licenseBinding, ref bool needsActivation, ref string returnMsg)
        {
            returnMsg = string.Empty;
            needsActivation = false;
            var storedLicenseKey = string.Empty;
            var storedActivationKey = string.Empty;
            var licenseChanged = false;
            // Stored keys override the fields only when non-empty, so keys already held by this
            // object survive an empty store.
            license.ReadKeys(ref storedLicenseKey, ref storedActivationKey);
            if (!string.IsNullOrEmpty(storedLicenseKey))
            {
                licenseKey = storedLicenseKey;
            }

            if (!string.IsNullOrEmpty(storedActivationKey))
            {
                activationKey = storedActivationKey;
            }

            // With neither key available, the evaluation key is used; if the product has none,
            // validation fails with a table message.
            if (string.IsNullOrEmpty(licenseKey) && string.IsNullOrEmpty(activationKey))
            {
                if (string.IsNullOrEmpty(license.EvaluationLicenseKey))
                {
                    returnMsg = StringTable.CachedString8();
                    return false;
                }

                licenseKey = license.EvaluationLicenseKey;
            }

            // computerID is passed by ref, so an ID derived from the binding in ValidateKeys is
            // the one sent to the server and to ReactivateOnline.
            var ret = ValidateKeys(licenseKey, activationKey, ref computerID, licenseBinding, ref needsActivation, ref returnMsg);
            if (ret && license.ValidateOnServer)
            {
                licenseInfo = new LicenseInfo();
                if (!license.ValidateLicenseOnServerEx2(string.Empty, licenseKey, activationKey, computerID, Environment.MachineName, false, ref licenseInfo, ref serverError, ref statusMessage))
                {
                    // Server error 225 triggers one reactivation attempt; if it succeeds the
                    // method returns true at once and skips the later checks.
                    if ((int) serverError == 225 && ReactivateOnline(computerID))
                    {
                        return true;
                    }

                    returnMsg = statusMessage;
                    return false;
                }

                // On a reply with error code 0, any of these marks the licence as changed so that
                // it is reactivated below: a new expiry date, new features, or a floating-seat
                // count other than -1.
                if (serverError == (EServerErrorCode) 0)
                {
                    licenseChanged = licenseInfo.NewExpiryDate != DateTime.MinValue || !string.IsNullOrEmpty(licenseInfo.NewFeatures) || licenseInfo.NewFloatingSeats != -1;
                }
            }

            // Reactivation replaces ret, so it can turn a failed local check into success or a
            // passing one into failure. A failed local check includes status bit 32, which leaves
            // ret false. GetIsEvaluationExpired reads the flag that ValidateKeys has just set.
            if ((isOnlineCheckDue || GetIsEvaluationExpired() || licenseChanged) && license.ValidateOnServer)
            {
                ret = ReactivateOnline(computerID);
            }

            return ret;
        }

        /// <summary>
        /// Prefers the activation key and falls back to the licence key. All status fields are
        /// reset first, so their values always describe this call. needsActivation is cleared here
        /// and never set.
        /// </summary>
        internal virtual bool ValidateKeys(string licenseKey, string activationKey, ref string computerID, ELicenseBinding licenseBinding, ref bool needsActivation, ref string returnMsg)
        {
            var ret = false;
            needsActivation = false;
            isEvaluation = false;
            isEvaluationExpired = false;
            daysLeft = -1;
            isOnlineCheckDue = false;
            var keyToValidate = activationKey;
            if (string.IsNullOrEmpty(keyToValidate))
            {
                keyToValidate = licenseKey;
                if (string.IsNullOrEmpty(keyToValidate))
                {
                    return false;
                }
            }

            // Binding 2 validates against the supplied computer ID. Any other binding lets the
            // library compute the ID, which is written back through computerID.
            if (licenseBinding == (ELicenseBinding) 2)
            {
                returnMsg = license.ValidateLicenseEx(keyToValidate, computerID);
            }
            else
            {
                returnMsg = license.ValidateLicenseEx3(keyToValidate, licenseBinding, false, false);
                computerID = license.GetComputerID(licenseBinding);
            }

            // The checks run in order and the first match wins. Bits 8, 16, 256, 1024 or 128 fail,
            // and bit 32 only flags an online check while ret stays false. Bit 4 passes as an
            // evaluation unless bit 64 is also set, and bit 2 passes. Example: status 6 (4|2)
            // misses the first two groups and lands in the evaluation branch.
            var status = (int) license.GetStatus();
            if (IsStatusSet(status, 8) || IsStatusSet(status, 16) || IsStatusSet(status, 256) || IsStatusSet(status, 1024) || IsStatusSet(status, 128))
            {
                ret = false;
            }
            else if (IsStatusSet(status, 32))
            {
                isOnlineCheckDue = true;
            }
            else if (IsStatusSet(status, 4))
            {
                isEvaluation = true;
                if (IsStatusSet(status, 64))
                {
                    isEvaluationExpired = true;
                }
                else
                {
                    ret = true;
                    daysLeft = license.DaysLeft;
                }
            }
            else if (IsStatusSet(status, 2))
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Decodes the status the same way as ValidateKeys but always uses an explicit computer ID.
        /// A key that passes while the library reports licence type 65 becomes a failure with
        /// needsActivation set.
        /// </summary>
        internal virtual bool ValidateLicenseKey(string licenseKey, string activationKey, string computerID, ref bool needsActivation, ref string returnMsg)
        {
            var ret = false;
            needsActivation = false;
            isEvaluation = false;
            isEvaluationExpired = false;
            daysLeft = -1;
            isOnlineCheckDue = false;
            var keyToValidate = activationKey;
            if (string.IsNullOrEmpty(keyToValidate))
            {
                keyToValidate = licenseKey;
                if (string.IsNullOrEmpty(keyToValidate))
                {
                    return false;
                }
            }

            returnMsg = license.ValidateLicenseEx(keyToValidate, computerID);
            var status = (int) license.GetStatus();
            if (IsStatusSet(status, 8) || IsStatusSet(status, 16) || IsStatusSet(status, 256) || IsStatusSet(status, 1024) || IsStatusSet(status, 128))
            {
                ret = false;
            }
            else if (IsStatusSet(status, 32))
            {
                isOnlineCheckDue = true;
            }
            else if (IsStatusSet(status, 4))
            {
                isEvaluation = true;
                if (IsStatusSet(status, 64))
                {
                    isEvaluationExpired = true;
                }
                else
                {
                    ret = true;
                    daysLeft = license.DaysLeft;
                }
            }
            else if (IsStatusSet(status, 2))
            {
                ret = true;
            }

            if (ret && license.LicenseType == (ELicenseType) 65)
            {
                needsActivation = true;
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Deletes stored keys from locations 0, 1 and 2 in turn, and an exception silently skips
        /// the remaining locations. The finally block still clears activationKey and restores the
        /// configured location for later ReadKeys and StoreKeys calls.
        /// </summary>
        internal void ClearStoredKeys()
        {
            var originalLocation = license.StoreKeysLocation;
            try
            {
                license.StoreKeysLocation = (EStoreKeysTo) 0;
                license.DeleteKeys();
                license.StoreKeysLocation = (EStoreKeysTo) 1;
                license.DeleteKeys();
                license.StoreKeysLocation = (EStoreKeysTo) 2;
                license.DeleteKeys();
            }
            catch
            {
            }
            finally
            {
                activationKey = string.Empty;
                license.StoreKeysLocation = originalLocation;
            }
        }

        /// <summary>
        /// Pings the service first and returns false without changing any state when the ping
        /// fails.
        /// </summary>
        internal bool ReactivateOnline(string computerID)
        {
            var ret = false;
            var computerKey = string.Empty;
            DateTime serverDate = default;
            var response = string.Empty;
            if (!license.PingEx(string.Empty, ref response, ref serverDate))
            {
                return false;
            }

            response = string.Empty;
            // The computer key from the response becomes the activation key to revalidate with
            // binding 2, and it is stored only if that validation passes.
            license.ReactivateLicense(license.DefaultWebServiceUrl, GetLicenseKey(), computerID, ref response);
            licenseInfo = new LicenseInfo();
            var parseError = string.Empty;
            // If the response cannot be parsed, serverError and statusMessage keep their previous
            // values and false is returned.
            if (license.ParseResults(response, ref licenseInfo, ref parseError))
            {
                computerKey = licenseInfo.ComputerKey;
                serverError = licenseInfo.ServerErrorCode;
                statusMessage = string.IsNullOrEmpty(licenseInfo.ErrorMessage) ? licenseInfo.InfoMessage : licenseInfo.ErrorMessage;
                var needsActivation = false;
                var returnMsg = string.Empty;
                // This call resets isEvaluation, daysLeft and the other status fields, so
                // afterwards they describe the new key.
                ret = ValidateKeys(licenseKey, computerKey, ref computerID, (ELicenseBinding) 2, ref needsActivation, ref returnMsg);
                if (ret)
                {
                    license.StoreKeys(licenseKey, computerKey);
                }
            }

            return ret;
        }

        /// <summary>
        /// Unlike ClearStoredKeys, this deletes keys only at the current StoreKeysLocation.
        /// </summary>
        internal virtual void RemoveLicense()
        {
            license.DeleteKeys();
            activationKey = string.Empty;
        }

        internal string GetLicenseKey()
        {
            return licenseKey;
        }

        internal string GetActivationKey()
        {
            return activationKey;
        }

        internal bool GetIsEvaluation()
        {
            return isEvaluation;
        }

        internal bool GetIsEvaluationExpired()
        {
            return isEvaluationExpired;
        }

        internal int GetDaysLeft()
        {
            return daysLeft;
        }

        internal QlmLicense GetLicense()
        {
            return license;
        }

        internal bool GetIsOnlineCheckDue()
        {
            return isOnlineCheckDue;
        }

        internal void SetIsOnlineCheckDue(bool value)
        {
            isOnlineCheckDue = value;
        }

        internal string GetStringSettingOne()
        {
            return stringSettingOne;
        }

        internal void SetStringSettingOne(string value)
        {
            stringSettingOne = value;
        }

        internal string GetStringSettingTwo()
        {
            return stringSettingTwo;
        }

        internal void SetStringSettingTwo(string value)
        {
            stringSettingTwo = value;
        }

        internal string GetStringSettingThree()
        {
            return stringSettingThree;
        }

        internal void SetStringSettingThree(string value)
        {
            stringSettingThree = value;
        }

        internal EServerErrorCode GetServerError()
        {
            return serverError;
        }

        internal ILicenseInfo GetLicenseInfo()
        {
            return licenseInfo;
        }

        internal string GetStatusMessage()
        {
            return statusMessage;
        }

        /// <summary>
        /// Writes the product properties for the current licence key to the file under My
        /// Documents. An exception is caught and its message is returned through errorMessage.
        /// </summary>
        internal bool TryWriteProperties(out string errorMessage)
        {
            var ret = false;
            errorMessage = string.Empty;
            try
            {
                var filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), propertiesFileName);
                license.WriteProductPropertiesFile(GetLicenseKey(), filePath, ref errorMessage);
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }

            return ret;
        }

        /// <summary>
        /// Returns null with the exception message when reading throws; other failures come back
        /// from the library through errorMessage.
        /// </summary>
        internal IQlmProductProperties ReadProperties(out string errorMessage)
        {
            errorMessage = string.Empty;
            IQlmProductProperties properties = null;
            try
            {
                var filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), propertiesFileName);
                properties = license.ReadProductPropertiesFile(filePath, ref errorMessage);
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }

            return properties;
        }

        /// <summary>
        /// Registers this install on the first call, when no install ID is stored, and updates that
        /// install on later calls. Nothing runs unless license.PublishAnalytics is true, and errors
        /// are written to the console instead of thrown.
        /// </summary>
        internal void PublishAnalytics(string computerID, string customData1, string customData2, string customData3)
        {
            string errorMessage = default;
            if (license.PublishAnalytics)
            {
                try
                {
                    var analytics = new QlmAnalytics(license);
                    var installID = analytics.ReadInstallID(ref errorMessage);
                    if (string.IsNullOrEmpty(installID))
                    {
                        if (analytics.AddInstallEx(license.ApplicationVersion, analytics.GetOperatingSystem(), Environment.MachineName, computerID, licenseKey, activationKey, license.IsEvaluation(), license.ProductName, license.MajorVersion, license.MinorVersion, customData1, customData2, customData3, ref installID))
                        {
                            // The ID is saved only when AddInstallEx succeeds, so a failed
                            // registration is attempted again on the next call.
                            analytics.WriteInstallID(installID, ref errorMessage);
                        }
                    }
                    else
                    {
                        analytics.UpdateInstallEx(installID, license.ApplicationVersion, analytics.GetOperatingSystem(), Environment.MachineName, computerID, licenseKey, activationKey, license.IsEvaluation(), license.ProductName, license.MajorVersion, license.MinorVersion, customData1, customData2, customData3);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
        }

        /// <summary>
        /// Removes the registered install only when an ID is stored; every exception is swallowed.
        /// </summary>
        internal void RemoveAnalytics()
        {
            string errorMessage = default;
            if (license.PublishAnalytics)
            {
                try
                {
                    var analytics = new QlmAnalytics(license);
                    var installID = analytics.ReadInstallID(ref errorMessage);
                    if (!string.IsNullOrEmpty(installID))
                    {
                        analytics.RemoveInstall(installID, ref errorMessage);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// True when every bit of flag is in status, or when status has no bits outside flag. The
        /// second case makes status 0 count as set for every flag, because 0 &amp; 8 is 0, which
        /// equals status. For status 6 and flag 4, 6 &amp; 4 is 4, which equals flag, so the flag
        /// is set.
        /// </summary>
        private bool IsStatusSet(int status, int flag)
        {
            if ((status & flag) == status || (status & flag) == flag)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true only when the SSL policy reported no errors, so a certificate with any
        /// chain, name or availability error is refused.
        /// </summary>
        public static bool AcceptAnyCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }
    }
}
