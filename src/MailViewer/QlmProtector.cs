/*
 * Implements licensing on top of a LicenseValidator. It keeps the license key and computer key
 * both in the validator's own store and under a per-user registry key whose path is built from a
 * string-table prefix, the company name and the product name. Validator creates the validator
 * lazily and retries after pointing the native DLL search path at two folders. State queries go
 * through LoadState, which validates the stored keys once and caches the result until Verify or an
 * activation clears stateLoaded. EnsureLicensed runs when the manager creates the protector, looks
 * for a key to import from files, the registry or a setup-time store, and activates the key it
 * finds.
 */
namespace MailViewer;

using System;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using App.Localization;
using log4net;
using Microsoft.Win32;

using Zaltenor.MV;
using Zaltenor.Read64bitRegistryFrom32bitApp;
using Licensing;

class QlmProtector : LicenseProtector
{
    private const string PidKeyValueName = "PIDKEY";
    private const string SerialValueName = "Serial";

    private static readonly ILog Logger = LogManager.GetLogger(typeof(QlmProtector));

    private QLM.LicenseValidator validator;
    /// <summary>
    /// Filled only by LoadState, and only when validation succeeds. A failed validation keeps the
    /// previous count.
    /// </summary>
    private int remainingDays;
    /// <summary>
    /// Cache flag for LoadState. Verify, Activate and the two-argument Activate clear it to force a
    /// fresh validation.
    /// </summary>
    private bool stateLoaded;
    private LicenseState state = LicenseState.Unlicensed;

    /// <summary>
    /// Returns the cached validator and creates it on first use. There are three attempts in order:
    /// a default load, a load after SetDllDirectory to a folder under Common Program Files, and a
    /// load after SetDllDirectory to the add-in folder. Failures of the first two are only logged,
    /// while the third rethrows. If the last folder does not exist, the method returns null.
    /// </summary>
    internal QLM.LicenseValidator Validator()
    {
        if (this.validator == null)
        {
            try
            {
                this.validator = new QLM.LicenseValidator();
            }
            catch (Exception exception)
            {
                Logger.Error(StringTable.GetText1436(), exception);
            }
            if (this.validator == null)
            {
                try
                {
                    var text = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), StringTable.GetText1437());
                    if (Directory.Exists(text))
                    {
                        // SetDllDirectory changes the process-wide native DLL search path and is
                        // not reset afterwards, so later native loads in the process also search
                        // this folder.
                        SetDllDirectory(text);
                        this.validator = new QLM.LicenseValidator();
                    }
                }
                catch (Exception exception2)
                {
                    Logger.Error(StringTable.GetText1438(), exception2);
                }
            }
            if (this.validator == null)
            {
                try
                {
                    var text2 = SystemInfo.GetAddinFolder();
                    Logger.Debug(StringTable.GetText1439() + text2);
                    if (Directory.Exists(text2))
                    {
                        SetDllDirectory(text2);
                        this.validator = new QLM.LicenseValidator();
                    }
                }
                catch (Exception exception3)
                {
                    Logger.Error(StringTable.GetText1440(), exception3);
                    throw exception3;
                }
            }
        }
        return this.validator;
    }

    [DllImport("kernel32", CharSet = CharSet.Auto, EntryPoint = "SetDllDirectory", SetLastError = true)]
    private static extern bool SetDllDirectory(string path);

    /// <summary>
    /// Validates on the first call only. Later calls return the cached state until stateLoaded is
    /// cleared.
    /// </summary>
    internal override LicenseState GetState()
    {
        this.LoadState();
        return this.state;
    }

    internal override int GetRemainingDays()
    {
        this.LoadState();
        return this.remainingDays;
    }

    [SpecialName]
    internal bool ReadRegistryFlag()
    {
        var flag = false;
        var text = StringTable.GetText172() + Path.Combine(System.Windows.Forms.Application.CompanyName, System.Windows.Forms.Application.ProductName);
        var registryKey = Registry.CurrentUser.OpenSubKey(text, false);
        if (registryKey != null)
        {
            var value = registryKey.GetValue(StringTable.GetText1441(), StringTable.GetText1442());
            try
            {
                flag = bool.Parse(value as string);
            }
            catch
            {
            }
        }
        return flag;
    }

    [SpecialName]
    internal void WriteRegistryFlag(bool value)
    {
        RegistryKey registryKey = null;
        try
        {
            registryKey = OpenOrCreateUserKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
            // bool.ToString writes "True" or "False", which ReadRegistryFlag parses back.
            registryKey.SetValue(StringTable.GetText1441(), value.ToString());
        }
        finally
        {
            if (registryKey != null)
            {
                registryKey.Close();
            }
        }
    }

    /// <summary>
    /// Both this method and GetProductKey read the pair through ReadKeys. This one returns the
    /// license key and GetProductKey returns the computer key.
    /// </summary>
    internal override string GetLicenseKey()
    {
        var text = string.Empty;
        var computerKey = string.Empty;
        this.ReadKeys(ref text, ref computerKey);
        return text;
    }

    internal override string GetMachineId()
    {
        return QLM.LicenseValidator.GetFallbackIdentifier();
    }

    internal override string GetProductKey()
    {
        var text = string.Empty;
        var computerKey = string.Empty;
        this.ReadKeys(ref text, ref computerKey);
        return computerKey;
    }

    /// <summary>
    /// Asks the validator directly and does not load or use the cached state.
    /// </summary>
    internal int GetRemainingActivations()
    {
        return this.Validator().GetLicenseCount();
    }

    /// <summary>
    /// Syncs the record with the validator, using the stored license key or the computer key when
    /// the license key is empty. A failed sync counts as success when no computer key is stored. On
    /// success the stored keys are cleared and the state is reloaded from whatever ReadKeys still
    /// finds.
    /// </summary>
    internal override bool Verify(bool silent = false)
    {
        var licenseKey = string.Empty;
        var computerKey = string.Empty;
        this.ReadKeys(ref licenseKey, ref computerKey);
        var text = string.Empty;
        if (string.IsNullOrEmpty(licenseKey))
        {
            licenseKey = computerKey;
        }
        bool showMessage;
        var flag = this.Validator().SyncLicenseRecord(licenseKey, out text, out showMessage);
        Logger.DebugFormat(StringTable.GetText1443(), text);
        // Example: with no stored keys, both keys are "", so a false sync becomes true and the
        // clear-and-reload branch still runs.
        if (!flag && string.IsNullOrEmpty(computerKey))
        {
            flag = true;
        }
        var flag2 = flag;
        if (flag2)
        {
            this.ClearKeys();
            this.stateLoaded = false;
            this.LoadState();
        }
        // The validator decides whether its text needs showing. The silent flag suppresses only
        // the box, not the clearing above.
        if ((showMessage) && (!silent))
        {
            System.Windows.Forms.MessageBox.Show(text);
        }
        var text2 = string.Format(StringTable.GetText1444(), flag, text, licenseKey, computerKey);
        Logger.Debug(text2);
        return flag;
    }

    /// <summary>
    /// Online activation. On success it stores the key with the computer key the validator returned
    /// and reloads the state at once. A failed result is thrown as LicenseException2 carrying the
    /// validator's error, and a LicenseException from the validator is wrapped the same way, so the
    /// method returns true or throws.
    /// </summary>
    internal override bool Activate(string licenseKey)
    {
        var flag = false;
        try
        {
            var activationResult = this.Validator().ActivateLicense2(licenseKey);
            var flag2 = activationResult.IsSuccess;
            if (flag2)
            {
                this.StoreKeys(licenseKey, activationResult.LicenseInfo.ComputerKey);
                Logger.Debug(string.Format(StringTable.GetText1445(), licenseKey, Environment.MachineName, activationResult.ErrorMessage));
                this.stateLoaded = false;
                this.LoadState();
                flag = true;
            }
            else
            {
                var text = string.Format(Localizer.QLM5LicProtector_Activate_Key__0__activation_failed_for__1____2_, licenseKey, Environment.MachineName, activationResult.ErrorMessage);
                Logger.Debug(text);
                throw new LicenseException2(Localizer.QLM5LicProtector_Activate_Unable_to_activate_application, text);
            }
        }
        catch (LicenseException ex)
        {
            Logger.Error(ex.ToString(), ex);
            throw new LicenseException2(Localizer.QLM5LicProtector_Activate_Unable_to_activate_application, ex);
        }
        return flag;
    }

    internal override bool Activate(string licenseKey, string computerKey)
    {
        var flag = false;
        try
        {
            var flag2 = true;
            // Success needs the check to pass and the by-ref flag to come back false. Traced:
            // check true with the flag true, or check false with the flag true, gives the
            // online-needed message; check false with the flag false gives the validation-failed
            // message.
            var flag3 = (this.Validator().CheckLicenseWithFallback(licenseKey, computerKey, ref flag2)) && (!flag2);
            if (flag3)
            {
                this.StoreKeys(licenseKey, computerKey);
                Logger.Debug(string.Format(StringTable.GetText1446(), licenseKey, GetMachineId()));
                // The state is not reloaded here, so the next GetState or GetRemainingDays call
                // revalidates with the stored pair.
                this.stateLoaded = false;
                flag = true;
            }
            else
            {
                var flag4 = flag2;
                string value;
                if (flag4)
                {
                    value = string.Format(Localizer.QLM5LicProtector_Activate_Online_activation_is_needed_for_key__0_, licenseKey);
                    Logger.Debug(value);
                    throw new LicenseException2(Localizer.QLM5LicProtector_Activate_Unable_to_activate_application, value);
                }
                value = string.Format(Localizer.QLM5LicProtector_Activate_Key__0__validation_failed_for__1_, licenseKey, GetMachineId());
                Logger.Debug(value);
                throw new LicenseException2(Localizer.QLM5LicProtector_Activate_Unable_to_activate_application, value);
            }
        }
        catch (LicenseException ex)
        {
            Logger.Error(ex.ToString(), ex);
            throw new LicenseException2(Localizer.QLM5LicProtector_Activate_Unable_to_activate_application, ex);
        }
        return flag;
    }

    /// <summary>
    /// Applies the same sync and no-computer-key rule as Verify, but leaves the stored keys and
    /// cached state unchanged and shows nothing.
    /// </summary>
    internal bool CheckStoredLicense()
    {
        var text = string.Empty;
        var computerKey = string.Empty;
        this.ReadKeys(ref text, ref computerKey);
        if (string.IsNullOrEmpty(text))
        {
            text = computerKey;
        }
        var message = string.Empty;
        bool showMessage;
        var flag = this.Validator().SyncLicenseRecord(text, out message, out showMessage);
        if (!flag && string.IsNullOrEmpty(computerKey))
        {
            flag = true;
        }
        Logger.Debug(string.Format(StringTable.GetText1444(), flag, message, text, computerKey));
        return flag;
    }

    [SpecialName]
    internal static bool Is64BitProcess()
    {
        // A pointer size of 8 bytes means the process runs as 64-bit.
        return IntPtr.Size == 8;
    }

    /// <summary>
    /// Reads an XML file under the common data folder and returns null when the file is absent.
    /// When the DataSet and table names match the string-table names, it takes the key from the
    /// first row, sets the marker column (adding it if needed) and writes the file back. A name
    /// mismatch returns an empty string. A malformed file throws from ReadXml, outside the try, and
    /// reaches the caller's handler.
    /// </summary>
    private string ReadImportedKey()
    {
        var text = string.Empty;
        var text2 = Path.Combine(Zaltenor.Toys.Folders.CommonDataFolder, StringTable.GetText1447());
        if (!File.Exists(text2))
        {
            return null;
        }
        var dataSet = new DataSet();
        dataSet.ReadXml(text2, XmlReadMode.InferSchema);
        try
        {
            var flag = dataSet == null || dataSet.DataSetName != StringTable.GetText1448();
            if (!flag)
            {
                var dataTable = dataSet.Tables[StringTable.GetText179()];
                var flag2 = dataTable != null && dataTable.Rows.Count > 0;
                if (flag2)
                {
                    var dataRow = dataTable.Rows[0];
                    // The cast throws for a DBNull cell. The catch logs it, and the method returns
                    // the empty text.
                    text = (string)dataRow[StringTable.GetText1449()];
                    var flag3 = dataTable.Columns.IndexOf(StringTable.GetText1450()) == -1;
                    if (flag3)
                    {
                        dataTable.Columns.Add(StringTable.GetText1450());
                    }
                    dataRow[StringTable.GetText1450()] = StringTable.GetText1451();
                    dataSet.WriteXml(text2, XmlWriteMode.IgnoreSchema);
                }
            }
        }
        catch (Exception ex)
        {
            Logger.Error(ex.Message, ex);
        }
        return text;
    }

    /// <summary>
    /// True only when the file exists, its DataSet and table names match, the table has a row, the
    /// marker column exists and its first-row value equals the same marker string that
    /// ReadImportedKey writes. The cast has no catch here, so a DBNull marker cell throws to the
    /// caller.
    /// </summary>
    private bool IsAlreadyImported()
    {
        var text = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), StringTable.GetText152() + System.Windows.Forms.Application.ProductName + StringTable.GetText1452());
        if (!File.Exists(text))
        {
            return false;
        }
        var result = false;
        var dataSet = new DataSet();
        dataSet.ReadXml(text);
        var flag = dataSet != null && dataSet.DataSetName == StringTable.GetText1448();
        if (flag)
        {
            var dataTable = dataSet.Tables[StringTable.GetText179()];
            var flag2 = dataTable != null && dataTable.Rows.Count > 0;
            if (flag2)
            {
                var dataRow = dataTable.Rows[0];
                var flag3 = dataTable.Columns.IndexOf(StringTable.GetText1450()) > -1;
                if (flag3)
                {
                    var flag4 = (string)(dataRow[StringTable.GetText1450()]) == StringTable.GetText1451();
                    if (flag4)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Probes the key offline first. The by-ref flag starts true, and a failed probe forces it back
    /// to true, so the offline path is used only when the probe passes and reports that no online
    /// step is needed. Activate returns true or throws, so the marker is written to userKey, when
    /// one is given, only after a successful activation.
    /// </summary>
    private bool ActivateAndMark(string licenseKey, RegistryKey userKey)
    {
        var flag = true;
        var flag2 = !(this.Validator().CheckLicenseWithFallback(licenseKey, string.Empty, ref flag));
        if (flag2)
        {
            flag = true;
        }
        var flag3 = flag ? this.Activate(licenseKey) : this.Activate(licenseKey, string.Empty);
        var flag4 = flag3;
        if (flag4 && userKey != null)
        {
            userKey.SetValue(StringTable.GetText1450(), StringTable.GetText1451());
        }
        return flag3;
    }

    /// <summary>
    /// Does the import search only when no license key is stored or the stored key equals
    /// ProductConfig.GetFirstSetting; otherwise it returns true at once. The search order is the
    /// import-done file, the imported-key file, the per-user key with its marker and key values,
    /// the setup-time store, and then the machine key. Exceptions inside the search are logged and
    /// the method returns true. The validator access on the first line is outside the try and can
    /// still throw.
    /// </summary>
    internal override bool EnsureLicensed()
    {
        this.Validator().LimitTerminalServer = true;
        var text = string.Empty;
        var computerKey = string.Empty;
        this.ReadKeys(ref text, ref computerKey);
        var flag = string.IsNullOrEmpty(text) || text == ProductConfig.GetFirstSetting();
        if (flag)
        {
            Logger.Debug(StringTable.GetText1453());
            try
            {
                // userKey is still null at this point, so a key imported from the file here gets
                // no registry marker.
                RegistryKey userKey = null;
                var flag2 = this.IsAlreadyImported();
                if (flag2)
                {
                    return true;
                }
                text = this.ReadImportedKey();
                var flag3 = !string.IsNullOrEmpty(text);
                if (flag3)
                {
                    return this.ActivateAndMark(text, userKey);
                }
                var text2 = StringTable.GetText172() + Path.Combine(System.Windows.Forms.Application.CompanyName, System.Windows.Forms.Application.ProductName);
                // When only the previous product's key exists, OpenUserKey rewrites text2 to that
                // path. The later create and machine-key lookup then use the rewritten path.
                userKey = this.OpenUserKey(ref text2);
                var flag5 = userKey == null;
                if (flag5)
                {
                    try
                    {
                        userKey = Registry.CurrentUser.CreateSubKey(text2);
                    }
                    catch (Exception exception)
                    {
                        Logger.Error(StringTable.GetText1454(), exception);
                    }
                }
                var flag6 = userKey != null;
                if (flag6)
                {
                    // A non-empty marker value means a key was already imported for this user, so
                    // nothing is activated.
                    var flag7 = !string.IsNullOrEmpty(userKey.GetValue(StringTable.GetText1450(), StringTable.GetText44()) as string);
                    if (flag7)
                    {
                        return true;
                    }
                    // Key candidates, in order: the imported file, two named values on the user
                    // key, and the setup-time license store.
                    var value = this.ReadImportedKey();
                    var flag8 = string.IsNullOrEmpty(value);
                    if (flag8)
                    {
                        value = (userKey.GetValue(StringTable.GetText1449(), StringTable.GetText44()) as string);
                    }
                    var flag9 = string.IsNullOrEmpty(value);
                    if (flag9)
                    {
                        value = (userKey.GetValue(StringTable.GetText1455(), StringTable.GetText44()) as string);
                    }
                    var flag10 = string.IsNullOrEmpty(value);
                    if (flag10)
                    {
                        // The setup-time key goes through the same probe as ActivateAndMark, but
                        // no marker is written.
                        value = QlmLicenseSetup.LoadLicenseKey();
                        var flag11 = !string.IsNullOrEmpty(value);
                        if (flag11)
                        {
                            var flag12 = true;
                            var flag13 = !(this.Validator().CheckLicenseWithFallback(value, string.Empty, ref flag12));
                            if (flag13)
                            {
                                flag12 = true;
                            }
                            return (flag12 ? this.Activate(value) : this.Activate(value, string.Empty));
                        }
                    }
                    else
                    {
                        return this.ActivateAndMark(value, userKey);
                    }
                }
                // Reached when the user key supplied no key. A second create attempt covers a
                // failed first one, so a machine-key import can still mark the user key.
                var flag15 = userKey == null;
                if (flag15)
                {
                    try
                    {
                        userKey = Registry.CurrentUser.CreateSubKey(text2);
                    }
                    catch (Exception exception2)
                    {
                        Logger.Error(StringTable.GetText1456(), exception2);
                    }
                }
                // Machine-wide, read-only fallback that looks up the same value names as the user
                // key.
                var registryKey = Registry.LocalMachine.OpenSubKey(text2);
                var flag16 = registryKey != null;
                if (flag16)
                {
                    var value2 = this.ReadImportedKey();
                    var flag17 = string.IsNullOrEmpty(value2);
                    if (flag17)
                    {
                        value2 = (registryKey.GetValue(StringTable.GetText1449(), StringTable.GetText44()) as string);
                    }
                    var flag18 = string.IsNullOrEmpty(value2);
                    if (flag18)
                    {
                        value2 = (registryKey.GetValue(StringTable.GetText1455(), StringTable.GetText44()) as string);
                    }
                    var flag19 = !string.IsNullOrEmpty(value2);
                    if (flag19)
                    {
                        return this.ActivateAndMark(value2, userKey);
                    }
                }
            }
            catch (Exception exception3)
            {
                Logger.Error(StringTable.GetText1457(), exception3);
            }
        }
        return true;
    }

    /// <summary>
    /// Opens the per-user key as writable. If that fails, it tries the same location under the
    /// previous product name, and when that key exists it rewrites keyPath through ref so the
    /// caller keeps using the path that exists. Open errors are logged and treated as not found.
    /// </summary>
    private RegistryKey OpenUserKey(ref string keyPath)
    {
        RegistryKey result = null;
        try
        {
            result = Registry.CurrentUser.OpenSubKey(keyPath, true);
        }
        catch (Exception exception)
        {
            Logger.Error(StringTable.GetText1458(), exception);
        }
        var flag = result == null;
        if (flag)
        {
            var previousPath = StringTable.GetText172() + Path.Combine(System.Windows.Forms.Application.CompanyName, Zaltenor.MV.AppContext.PreviousProductName);
            try
            {
                result = Registry.CurrentUser.OpenSubKey(previousPath, true);
                var flag2 = result != null;
                if (flag2)
                {
                    keyPath = previousPath;
                }
            }
            catch (Exception exception2)
            {
                Logger.Error(StringTable.GetText1458(), exception2);
            }
        }
        return result;
    }

    /// <summary>
    /// Validates the pair from ReadKeys once and caches the outcome. The mapping is: failed
    /// validation gives Unlicensed; a pass with the by-ref flag still true, or an evaluation
    /// license, gives Trial; any other pass gives Licensed. Only a LicenseException is caught here,
    /// and it counts as a failed validation.
    /// </summary>
    private void LoadState()
    {
        var flag = this.stateLoaded;
        if (!flag)
        {
            var flag2 = true;
            var flag3 = false;
            var text = string.Empty;
            var computerKey = string.Empty;
            try
            {
                Logger.DebugFormat(StringTable.GetText1459());
                this.ReadKeys(ref text, ref computerKey);
                Logger.DebugFormat(StringTable.GetText1460());
                flag3 = this.Validator().ValidateWithCredentials(ref flag2, text, computerKey);
                Logger.DebugFormat(StringTable.GetText1461(), flag3);
                Logger.Debug(QLM.LicenseValidator.FormatLicenseInfo(StringTable.GetText1462(), string.IsNullOrEmpty(computerKey) ? text : computerKey, this.validator.InstanceCount, this.validator.StatusText));
            }
            catch (LicenseException ex)
            {
                flag3 = false;
                var text2 = string.Format(StringTable.GetText1463(), ex.Message, ex.ToString());
                // Appends every nested inner exception so the log holds the whole chain.
                for (var innerException = ex.InnerException; innerException != null; innerException = innerException.InnerException)
                {
                    text2 += string.Format(StringTable.GetText1464(), innerException.ToString());
                }
                Logger.Error(text2, ex);
            }
            Logger.Debug(string.Format(StringTable.GetText1465(), flag3, flag2, this.validator.IsEvaluation, QLM.LicenseValidator.GetComputerName(), QLM.LicenseValidator.GetAlternateId(), text, computerKey));
            var flag4 = flag3;
            if (flag4)
            {
                this.remainingDays = this.Validator().DaysLeft;
                var flag5 = flag2;
                if (flag5)
                {
                    this.state = LicenseState.Trial;
                }
                else
                {
                    var flag6 = this.Validator().IsEvaluation;
                    if (flag6)
                    {
                        this.state = LicenseState.Trial;
                    }
                    else
                    {
                        this.state = LicenseState.Licensed;
                    }
                }
            }
            else
            {
                this.state = LicenseState.Unlicensed;
            }
            this.stateLoaded = true;
        }
    }

    /// <summary>
    /// Read-only counterpart on the machine hive. It returns null when the key is absent.
    /// </summary>
    private static RegistryKey OpenMachineKey(RegistryKeyPermissionCheck permissionCheck)
    {
        var name = StringTable.GetText172() + Path.Combine(System.Windows.Forms.Application.CompanyName, System.Windows.Forms.Application.ProductName);
        return Registry.LocalMachine.OpenSubKey(name, permissionCheck);
    }

    /// <summary>
    /// Opens the per-user key with the requested check and creates it when it is missing, so
    /// callers get a key unless creation itself throws.
    /// </summary>
    private static RegistryKey OpenOrCreateUserKey(RegistryKeyPermissionCheck permissionCheck)
    {
        RegistryKey subKey = null;
        var name = StringTable.GetText172() + Path.Combine(System.Windows.Forms.Application.CompanyName, System.Windows.Forms.Application.ProductName);
        subKey = Registry.CurrentUser.OpenSubKey(name, permissionCheck);
        if (subKey == null)
        {
            subKey = Registry.CurrentUser.CreateSubKey(name);
        }
        return subKey;
    }

    /// <summary>
    /// Saves the pair in the validator store and mirrors it into the user key, which ReadKeys falls
    /// back to when the store lacks either key.
    /// </summary>
    internal void StoreKeys(string licenseKey, string computerKey)
    {
        this.Validator().SaveKeys(licenseKey, computerKey);
        var registryKey = OpenOrCreateUserKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
        try
        {
            registryKey.SetValue(StringTable.GetText1466(), licenseKey);
            registryKey.SetValue(StringTable.GetText1467(), computerKey);
        }
        finally
        {
            registryKey.Close();
        }
    }

    /// <summary>
    /// Removes the pair from both stores. Passing false to DeleteValue ignores values that are
    /// already missing.
    /// </summary>
    internal void ClearKeys()
    {
        this.Validator().RemoveKeys();
        var registryKey = OpenOrCreateUserKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
        if (registryKey != null)
        {
            registryKey.DeleteValue(StringTable.GetText1466(), false);
            registryKey.DeleteValue(StringTable.GetText1467(), false);
        }
    }

    /// <summary>
    /// Delegates to the validator only, and stateLoaded is left as it is.
    /// </summary>
    internal void Refresh()
    {
        this.Validator().ClearKeysAndLog();
    }

    /// <summary>
    /// Loads the pair from the validator store first and reads the registry only when either key is
    /// empty. If the per-user key is absent, nothing else is read, not even the machine key.
    /// License key order: a named user value, then the stored value via a writable user key, then
    /// the machine key. A registry computer key replaces the result only when it is non-empty.
    /// </summary>
    internal void ReadKeys(ref string licenseKey, ref string computerKey)
    {
        this.Validator().LoadKeys(ref licenseKey, ref computerKey);
        // Example: if the store gives the license key "A" and an empty computer key, the lookup
        // below runs, and a non-empty registry value can replace "A" while the computer key is
        // filled.
        var flag = !string.IsNullOrEmpty(licenseKey) && !string.IsNullOrEmpty(computerKey);
        if (!flag)
        {
            var text = StringTable.GetText172() + Path.Combine(System.Windows.Forms.Application.CompanyName, System.Windows.Forms.Application.ProductName);
            var registryKey = Registry.CurrentUser.OpenSubKey(text);
            if (registryKey != null)
            {
                var text2 = registryKey.GetValue(StringTable.GetText1468(), StringTable.GetText44()) as string;
                var flag2 = !string.IsNullOrEmpty(text2);
                if (flag2)
                {
                    licenseKey = text2;
                }
                else
                {
                    // Reading through OpenOrCreateUserKey can create the key as a side effect.
                    var registryKey2 = OpenOrCreateUserKey(RegistryKeyPermissionCheck.ReadWriteSubTree);
                    text2 = (registryKey2.GetValue(StringTable.GetText1466()) as string);
                    var flag3 = !string.IsNullOrEmpty(text2);
                    if (flag3)
                    {
                        licenseKey = text2;
                    }
                    else
                    {
                        Logger.Debug(StringTable.GetText1469());
                        registryKey2 = OpenMachineKey(RegistryKeyPermissionCheck.ReadSubTree);
                        Logger.DebugFormat(StringTable.GetText1470(), registryKey2);
                        var flag4 = registryKey2 != null;
                        if (flag4)
                        {
                            text2 = (registryKey2.GetValue(StringTable.GetText1466()) as string);
                            var flag5 = !string.IsNullOrEmpty(text2);
                            if (flag5)
                            {
                                licenseKey = text2;
                            }
                        }
                    }
                }
                text2 = (registryKey.GetValue(StringTable.GetText1467(), StringTable.GetText44()) as string);
                var flag6 = !string.IsNullOrEmpty(text2);
                if (flag6)
                {
                    computerKey = text2;
                }
            }
        }
    }

    /// <summary>
    /// LoadLicenseKey configures a QlmLicense object with product data and keys from the string
    /// table and reads its stored keys. It returns the license key, or null when the read fails.
    /// </summary>
    private class QlmLicenseSetup
    {
        private const string WebServiceUrl = "https://license.example/qlmwebservice/qlmservice.asmx";
        private const string ProductGuid = "PLACEHOLDER_GUID_1";
        private const string ProductName = "MailDex";
        private const int ProductId = 11;
        private const int MajorVersion = 2;
        private const int MinorVersion = 0;
        private const string SecondGuid = "PLACEHOLDER_GUID_2";
        private const string ThirdGuid = "PLACEHOLDER_GUID_3";

        internal static string LoadLicenseKey()
        {
            var license = new QlmLicenseLib.QlmLicense();
            license.DefineProduct(11, StringTable.GetText1893(), 2, 0, StringTable.GetText38(), StringTable.GetText39());
            license.CommunicationEncryptionKey = StringTable.GetText35();
            license.DefaultWebServiceUrl = StringTable.GetText36();
            // Keys are read from per-machine storage rather than the current user's.
            license.StoreKeysOptions = QlmLicenseLib.EStoreKeysOptions.EStoreKeysPerMachine;
            Logger.DebugFormat(StringTable.GetText1894(), license.StoreKeysOptions);
            license.PublicKey = StringTable.GetText40();
            var text = StringTable.GetText44();
            var text2 = StringTable.GetText44();
            var flag = license.ReadKeys(ref text, ref text2);
            string result;
            if (flag)
            {
                result = text;
            }
            else
            {
                result = null;
            }
            return result;
        }
    }
}
