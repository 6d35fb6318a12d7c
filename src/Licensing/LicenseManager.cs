/*
 * Static facade over one lazily created QlmProtector that is held in a static field and shared by
 * every call. Most getters call EnsureProtector first, which builds the protector and runs its
 * EnsureLicensed import step once. ReleaseLicense, Deactivate, Refresh and the RegistryFlag
 * accessors use the field directly, so some earlier ensuring call must have run. Registration
 * probes a key offline before activating it online, and most entry points show a caught
 * LicenseException2 instead of letting it propagate. SaveLog appends a bounded in-memory log list
 * to a file under the user's application-data folder.
 */
namespace Licensing;

using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using App.Localization;
using log4net;
using MailViewer;

internal static partial class LicenseManager
{
    static readonly ILog Logger = LogManager.GetLogger(typeof(LicenseManager));
    /// <summary>
    /// Stays null until EnsureProtector creates it. Only a null value triggers creation, so a
    /// disposed instance is kept.
    /// </summary>
    static QlmProtector protector = null;
    /// <summary>
    /// The initial capacity of 1024 is the bound that AddLogEntry compares against before it drops
    /// the oldest entry.
    /// </summary>
    static List<string> logEntries = new List<string>(1024);

    internal static void ReleaseLicense()
    {
        protector.Dispose();
    }

    internal static void Deactivate()
    {
        protector.ClearKeys();
    }

    internal static void Refresh()
    {
        protector.Refresh();
    }

    [SpecialName]
    internal static int DaysLeft()
    {
        EnsureProtector();
        return protector.GetRemainingDays();
    }

    [SpecialName]
    internal static bool RegistryFlag()
    {
        return protector.ReadRegistryFlag();
    }

    [SpecialName]
    internal static void RegistryFlag(bool value)
    {
        protector.WriteRegistryFlag(value);
    }

    [SpecialName]
    internal static string ProductKey()
    {
        EnsureProtector();
        return protector.GetProductKey();
    }

    [SpecialName]
    internal static string MachineId()
    {
        EnsureProtector();
        return protector.GetMachineId();
    }

    [SpecialName]
    internal static string SerialKey()
    {
        EnsureProtector();
        return protector.GetLicenseKey();
    }

    [SpecialName]
    internal static int RemainingActivations()
    {
        EnsureProtector();
        return protector.GetRemainingActivations();
    }

    /// <summary>
    /// A LicenseException2 from creation or verification is shown in a message box and swallowed.
    /// Other exception types propagate to the caller.
    /// </summary>
    internal static void CheckLicense(bool silent = false)
    {
        try
        {
            EnsureProtector();
            protector.Verify(silent);
        }
        catch (LicenseException2 ex)
        {
            ex.ShowMessage();
        }
    }

    internal static void OpenPurchasePage()
    {
        var str = StringTable.GetText150();
        if (!string.IsNullOrEmpty(str))
        {
            System.Diagnostics.Process.Start(str);
        }
    }

    private static void AddLogEntry(string message)
    {
        logEntries.Add(message);
        var num = logEntries.Count;
        var num2 = logEntries.Capacity;
        // When the add has filled the list to its capacity, for example 1024 of 1024, index 0 is
        // removed so the following add does not make the List grow its buffer.
        if (num == num2)
        {
            logEntries.RemoveAt(0);
        }
        logEntries.Add(DateTime.Now + StringTable.GetText149() + message);
    }

    internal static void SaveLog(bool silent)
    {
        using (new Zaltenor.Toys.Log(StringTable.GetText151()))
        {
            // DoEvents lets pending UI messages run under the Log scope before the license check,
            // which may open message boxes of its own.
            System.Windows.Forms.Application.DoEvents();
            // The license check runs before the file is written, so entries it adds to the list
            // are included in this save.
            CheckLicense(silent);
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), StringTable.GetText152() + System.Windows.Forms.Application.ProductName + StringTable.GetText153());
            var flag = !Directory.Exists(path);
            if (flag)
            {
                Directory.CreateDirectory(path);
            }
            // Append mode keeps earlier saves. The list is not cleared afterwards, so a later save
            // writes the same entries again.
            using (var fileStream = File.Open(Path.Combine(path, StringTable.GetText154()), FileMode.Append, FileAccess.Write))
            {
                using (var streamWriter = new StreamWriter(fileStream, System.Text.Encoding.UTF8))
                {
                    foreach (string value in logEntries)
                    {
                        streamWriter.WriteLine(value);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs a LicenseCheckAction after the modal dialog closes and returns true whatever the dialog
    /// did.
    /// </summary>
    internal static bool ShowRegistrationDialog()
    {
        new RegistrationForm().ShowDialog();
        var licenseCheckAction = new LicenseCheckAction();
        licenseCheckAction.Run();
        return true;
    }

    internal static bool TryRegister(string serialKey)
    {
        Logger.DebugFormat(StringTable.GetText155(), serialKey);
        using (var log = new Zaltenor.Toys.Log(StringTable.GetText156()))
        {
            EnsureProtector();
            Logger.DebugFormat(StringTable.GetText157());
            // The flag starts true and is passed by ref. CheckLicenseWithFallback reports through
            // it whether online activation is still needed, which is how the two-argument Activate
            // reads it too.
            var flag = true;
            try
            {
                var flag2 = protector.Validator().CheckLicenseWithFallback(serialKey, string.Empty, ref flag);
                Logger.DebugFormat(StringTable.GetText158(), flag2);
                Logger.DebugFormat(StringTable.GetText159(), flag);
                // A key that validates offline and needs no online step takes the offline path,
                // with an empty computer key. If the probe fails or throws, the online activation
                // below runs instead.
                if (flag2 && !flag)
                {
                    return TryRegister(serialKey, string.Empty);
                }
            }
            catch (Exception exception)
            {
                log.Error(StringTable.GetText160(), exception);
            }
            bool result;
            try
            {
                Logger.DebugFormat(StringTable.GetText161());
                // Activate either returns true or throws LicenseException2. The exception is
                // logged, shown and turned into a false result.
                result = protector.Activate(serialKey);
                Logger.DebugFormat(StringTable.GetText162(), serialKey, result);
            }
            catch (LicenseException2 ex)
            {
                Logger.Error(StringTable.GetText49(), ex);
                ex.ShowMessage();
                result = false;
            }
            // The success box needs both a true result and a reloaded state other than Unlicensed.
            // The returned value ignores the state.
            var flag3 = (result) && (protector.GetState() != LicenseState.Unlicensed);
            if (flag3)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(Zaltenor.MV.Localizer.Action_Registration_Success);
            }
            return result;
        }
    }

    /// <summary>
    /// Offline registration stores the pair without an online step. A LicenseException2 is shown,
    /// and the method then returns false.
    /// </summary>
    internal static bool TryRegister(string licenseKey, string computerKey)
    {
        EnsureProtector();
        Logger.DebugFormat(StringTable.GetText163());
        var flag = false;
        try
        {
            Logger.DebugFormat(StringTable.GetText161());
            flag = protector.Activate(licenseKey, computerKey);
            Logger.DebugFormat(StringTable.GetText164(), flag);
        }
        catch (LicenseException2 ex)
        {
            ex.ShowMessage();
        }
        var flag2 = (flag) && (GetState() != LicenseState.Unlicensed);
        if (flag2)
        {
            DevExpress.XtraEditors.XtraMessageBox.Show(Zaltenor.MV.Localizer.Action_Registration_Success);
        }
        return flag;
    }

    /// <summary>
    /// Returns true once CheckStoredLicense finishes without a LicenseException2, even when the
    /// sync result it returns is false.
    /// </summary>
    internal static bool TryRevalidate()
    {
        var result = false;
        try
        {
            EnsureProtector();
            protector.CheckStoredLicense();
            result = true;
        }
        catch (LicenseException2 ex)
        {
            ex.ShowMessage();
        }
        return result;
    }

    /// <summary>
    /// Only a null field triggers creation. Creation also runs EnsureLicensed, so the first getter
    /// call can import and activate a key found on disk or in the registry.
    /// </summary>
    private static void EnsureProtector()
    {
        var flag = protector == null;
        if (flag)
        {
            CreateProtector();
        }
    }

    private static void CreateProtector()
    {
        protector = new QlmProtector();
        protector.EnsureLicensed();
    }
}
