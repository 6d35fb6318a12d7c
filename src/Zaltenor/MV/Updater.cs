/*
 * Starts an external update program with a mode argument, after making sure a per-user registry
 * entry records an update-check status. Process is the single path through the file: it reads the
 * status from the user's startup-programs entry, and when that gives -1 it derives a status from
 * the product's registry key and writes it back. It then starts the launcher from the application
 * folder if that file exists. Process catches and ignores every registry and launch failure, so
 * the launch still goes ahead when the registry work fails.
 */
using System;
using System.Diagnostics;
using System.IO;

using DevExpress.Utils.Design;
using System.Windows.Forms;
using Microsoft.Win32;
using Zaltenor.Read64bitRegistryFrom32bitApp;
using Zaltenor.Toys;
using System.Text.RegularExpressions;
using App.Localization;
namespace Zaltenor.MV
{
    public static class Updater
    {
        private static bool m_noErrors = false;

        /// <summary>
        /// The path joins the application folder with a localized resource text and is rebuilt on
        /// each access.
        /// </summary>
        public static string UpdateLauncher
        {
            get
            {
                return System.IO.Path.Combine(Folders.ApplicationFolder, global::Licensing.LocalizedResources.Text30());
            }
        }

        public static bool NoErrors
        {
            get { return m_noErrors; }
            set { m_noErrors = value; }
        }

        public static void CheckNow()
        {
            Process(StringTable.GetText169());
        }

        public static void Run()
        {
            Process(StringTable.GetText170());
        }

        public static void Configure()
        {
            // The main form's window handle is appended as text to the argument, so
            // Context.MainForm must exist; this access sits outside Process's catch blocks.
            Process(StringTable.GetText171() + Context.MainForm.Handle.ToString());
        }

        /// <summary>
        /// Returns -1 when neither hive holds a non-empty value or a read throws; otherwise 0, 2 or
        /// 1, chosen by the normalized text.
        /// </summary>
        private static int GetUpdateCheckStatus()
        {
            int res = -1;

            try
            {
                string regPathCurrentUser = StringTable.GetText172() + Path.Combine(Application.CompanyName, Application.ProductName);
                string valUpdate = 
                    null;

                // Pass 0 reads HKEY_CURRENT_USER and pass 1 reads HKEY_LOCAL_MACHINE under the
                // same product path; the first non-empty value ends the loop, so a user value
                // takes precedence over a machine value.
                for (int i = 0; i < 2; i++)
                {
                    if (i == 0)
                    {
                        valUpdate =
                        RegistryWOW6432.GetRegKey32(
                            RegHive.HKEY_CURRENT_USER,
                            regPathCurrentUser,
                            StringTable.GetText173());
                    }
                    else
                    {
                        valUpdate =
                        RegistryWOW6432.GetRegKey32(
                            RegHive.HKEY_LOCAL_MACHINE,
                            regPathCurrentUser,
                            StringTable.GetText173());
                    }

                    string s = (valUpdate ?? string.Empty).ToString().ToLower();
                    if (!string.IsNullOrEmpty(s))
                    {
                        // The value is lowercased and the regex matches are replaced before
                        // comparing with the two known texts; any other non-empty text maps to 1.
                        // For example, an HKCU value matching neither text gives 1 and HKLM is
                        // never read.
                        Regex re = new Regex(StringTable.GetText174());
                        s = re.Replace(s, StringTable.GetText44());

                        if (s == StringTable.GetText175())
                        {
                            res = 0;
                            break;
                        }
                        else if (s == StringTable.GetText176())
                        {
                            res = 2;
                            break;
                        }
                        else
                        {
                            res = 1;
                            break;
                        }
                    }
                }
            }
            catch
            {
            }

            return res;
        }
        
        /// <summary>
        /// Both path builders return null when the registry value read through AppContext is empty,
        /// and their callers then skip the registry access entirely.
        /// </summary>
        private static string GetReglStartupProgrammsUpdateLauncher()
        {
            string res = null;
            string appData = AppContext.ExtractValueFromRegistry(StringTable.GetText177());

            if (!string.IsNullOrEmpty(appData))
            {
                res = Path.Combine(StringTable.GetText178(), appData);

            }

            return res;
        }

        private static string GetStartupEntryName()
        {
            string res = null;
            string appData = AppContext.ExtractValueFromRegistry(StringTable.GetText177());

            if (!string.IsNullOrEmpty(appData))
            {
                res = Path.Combine(Path.Combine(StringTable.GetText178(), appData), StringTable.GetText179());
            }

            return res;
        }

        /// <summary>
        /// Returns -1 unless an entry is found. The entry counts only if some value name under the
        /// first key contains the application's startup path; the status is then read from the
        /// second key and kept only when stored as an int, which is how a DWORD reads back.
        /// </summary>
        private static int GetStartupEntry()
        {
            int res = -1;

            try
            {
                string regPathCurrentUser = GetReglStartupProgrammsUpdateLauncher();
                if (!string.IsNullOrEmpty(regPathCurrentUser))
                {
                    RegistryKey rk = null;

                    rk = Registry.CurrentUser.OpenSubKey(regPathCurrentUser);

                    bool e = false;
                    if (rk != null)
                    {
                        foreach (string s in rk.GetValueNames())
                        {
                            if (s.Contains(System.Windows.Forms.Application.StartupPath))
                            {
                                e = true;
                                break;
                            }
                        }
                        rk.Close();
                    }

                    if (e)
                    {
                        string regStartup = GetStartupEntryName();
                        if (!string.IsNullOrEmpty(regStartup))
                        {
                            RegistryKey rk2 = null;
                            rk2 = Registry.CurrentUser.OpenSubKey(regStartup);

                            if (rk2 != null)
                            {
                                object v = rk2.GetValue(StringTable.GetText180());
                                if (v != null && v is int)
                                {
                                    res = (int)v;
                                }
                                rk2.Close();
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return res;
        }

        /// <summary>
        /// Opens the entry key for writing, creating it under HKEY_CURRENT_USER when absent, and
        /// stores the status as a DWORD under the same value name that GetStartupEntry reads.
        /// </summary>
        private static void SetStartupEntry(int status)
        {
            try
            {
                string regStartup = GetStartupEntryName();
                if (!string.IsNullOrEmpty(regStartup))
                {
                    RegistryKey rk = null;
                    rk = Registry.CurrentUser.OpenSubKey(regStartup, true);

                    if (rk == null)
                    {
                        rk = Registry.CurrentUser.CreateSubKey(regStartup, RegistryKeyPermissionCheck.ReadWriteSubTree);
                    }

                    if (rk != null)
                    {
                        object v = status;
                        rk.SetValue(StringTable.GetText180(), v, RegistryValueKind.DWord);
                        rk.Close();
                    }
                }
            }
            catch
            {
            }
        }

        private static void Process(string param)
        {
            try
            {
                int curSatus = GetStartupEntry();

                // A status is written only when no entry is recorded and one could be derived; an
                // existing entry is never overwritten here.
                if (curSatus == -1)
                {
                    curSatus = GetUpdateCheckStatus();
                    if (curSatus != -1)
                    {
                        SetStartupEntry(curSatus);
                    }
                }
            }
            catch
            {
            }

            try
            {
                // The launcher is started only when the file is present, with param as its
                // command-line arguments, and it is not waited on.
                if (File.Exists(UpdateLauncher))
                {
                    System.Diagnostics.Process.Start(UpdateLauncher, param);
                }
            }
            catch (Exception)
            {
            }
        }

    }

}
