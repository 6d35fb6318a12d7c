using System;
using System.IO;
using System.Windows.Forms;

using DevExpress.UserSkins;
using DevExpress.Skins;
using DevExpress.Data.Filtering;

using Zaltenor.Toys;
using Zaltenor.Forms;
using Zaltenor.SmartFormats;
using Zaltenor.LP;
using Zaltenor.Mail;
using Zaltenor.Export;
using Zaltenor.MV.Interfaces;
using Zaltenor.MV.Detail;
using Zaltenor.MV.Forms;
using Zaltenor.MV.Properties;
using Zaltenor.MV.Actions;

using MailIndexer;
using log4net;

namespace Zaltenor.MV
{
    /// <summary>
    /// Application context.
    /// </summary>
    public static class AppContext
    {
        /// <summary>
        /// The product name string value of the previous application version, for example in the case of MailDex 2020
        /// </summary>
        public static string PreviousProductName = "MailDex 2020";

        // Application logger
        private static readonly ILog Log = LogManager.GetLogger(typeof(AppContext));

        // Command line processor.
        private static CommandLineProcessor _cmd_line = null;

        // Application settings.
        private static Settings _settings = null;

        // Main form of the application.
        private static IViewer _viewer = null;

        // Settings path
        private static string _settings_path = string.Empty;

        /// <summary>
        /// Occurs after application configured and ready for use.
        /// </summary>
        public static event EventHandler Initialized;

        /// <summary>
        /// Occurs after changes the application settings.
        /// </summary>
        public static event EventHandler SettingsChanged;

        /// <summary>
        /// Obtain export timeout.
        /// </summary>
        public static int ExportTimeout
        {
            get
            {
                return _settings.ExportTimeout;
            }
        }

        /// <summary>
        /// Get value for how many threads use for export.
        /// </summary>
        public static int ExportThreadsCount
        {
            get
            {
                return _settings.ExportThreadsCount;
            }
        }

        /// <summary>
        /// Gets a datetime format with AM/PM.
        /// </summary>
        public static string DateFormat
        {
            get
            {
                string format = _settings.DateFormat;

                // Appends an AM/PM designator only to a 12-hour time with seconds that lacks one;
                // "dd.MM.yyyy hh:mm:ss" becomes "dd.MM.yyyy hh:mm:ss tt", while "HH:mm:ss" or a
                // format already holding "tt" is returned unchanged.
                if (_settings.DateFormat.IndexOf("hh:mm:ss") >= 0 && _settings.DateFormat.IndexOf("tt") < 0)
                {
                    format += " tt";
                }

                return format;
            }
        }

        /// <summary>
        /// Get the name of the application.
        /// </summary>
        public static string ProductName
        {
            get
            {
                return Application.ProductName;
            }
        }

        /// <summary>
        /// Get the version of the application.
        /// </summary>
        public static string ProductVersion
        {
            get
            {
                return Application.ProductVersion;
            }
        }

        /// <summary>
        /// Gets the settings path.
        /// </summary>
        public static string SettingsPath
        {
            get
            {
                // Built once on first read and cached; the folder is the data folder plus the
                // command-line run profile, so CommandLine must be initialized before this is
                // read.
                if (string.IsNullOrEmpty(_settings_path))
                {
                    _settings_path = System.IO.Path.Combine(Folders.DataFolder, CommandLine.CommRunProfile);

                    // Creates the profile folder on first access so callers can write settings
                    // files there without checking.
                    if (!System.IO.Directory.Exists(_settings_path))
                    {
                        System.IO.Directory.CreateDirectory(_settings_path);
                    }
                }

                return _settings_path;
            }
        }

        /// <summary>
        /// Command line processor.
        /// </summary>
        internal static CommandLineProcessor CommandLine
        {
            get
            {
                return _cmd_line;
            }
        }

        /// <summary>
        /// Application settings.
        /// </summary>
        internal static Settings Settings
        {
            get
            {
                return _settings;
            }
        }

        /// <summary>
        /// Application viewer.
        /// </summary>
        public static IViewer Viewer
        {
            get
            {
                return _viewer;
            }
        }

        /// <summary>
        /// Gets languages folder.
        /// </summary>
        public static string LangFolder
        {
            get
            {
                return Path.Combine(Folders.ApplicationFolder, "Languages");
            }
        }

        /// <summary>
        /// Get application help file name
        /// </summary>
        public static string HelpFile
        {
            get
            {
                string chm_name = "MailDex.chm";
                return Path.Combine(Folders.ApplicationFolder, chm_name);
            }
        }

        /// <summary>
        /// Get application sent welcome message file path
        /// </summary>
        public static string WelcomeEmailFile
        {
            get
            {
                return Path.Combine(Folders.CommonDataFolder, "Getting Started With MailDex Software" + ".msg");
            }
        }

        /// <summary>
        /// Initializes the application context.
        /// </summary>
        public static void InitContext()
        {
            // Initializes GUI settings
            System.Windows.Forms.Application.EnableVisualStyles();

            // Initializes skins
            BonusSkins.Register();
            SkinManager.EnableFormSkins();
            EnumProcessingHelper.RegisterEnum<Ribbon.TaskStatus>();

            // Initializes base context.
            Toys.Context.Init(false);

            // Console mode stays on until InitBaseGUI switches it off, so anything run between the
            // two calls behaves as headless.
            Toys.Context.ConsoleMode = true;           

            // Use a lower value for the default timeout reporting of the actions (base default = 10 or 30 seconds)
            Toys.Action.DefaultReportTimeout = TimeSpan.FromMilliseconds(1000);
                        
            // Initializes context of localization.
            LocalizerContext.SourceFolder = LangFolder;
            // Each library carries its own localizer; a library left out here keeps its built-in
            // strings when a language is loaded.
            LocalizerContext.AddLocalizer(typeof(Localizer));
            LocalizerContext.AddLocalizer(typeof(Export.Localizer));
            LocalizerContext.AddLocalizer(typeof(Zaltenor.Forms.Localizer));
            LocalizerContext.AddLocalizer(typeof(LP.Localizer));
            LocalizerContext.AddLocalizer(typeof(Zaltenor.Mail.Localizer));
            LocalizerContext.AddLocalizer(typeof(Toys.Localizer));
            LocalizerContext.AddLocalizer(typeof(SmartFormats.Localizer));
            LocalizerContext.AddLocalizer(typeof(MailIndexer.Localizer));
        }

        /// <summary>
        /// Initializes command line processor.
        /// </summary>
        public static void InitCommandLineProcessor()
        {
            // Only one command line processor may exist; calling this twice is treated as a
            // critical error.
            if (_cmd_line != null)
            {
                throw new CriticalException(Localizer.AppContext_InitCommandLineProcessor_Oops__CommandLine_exists_);
            }

            _cmd_line = new CommandLineProcessor();
        }

        /// <summary>
        /// Initializes mail manager.
        /// </summary>
        public static void InitMailManager()
        {
            // Settings are loaded on demand because the date format below is read from them.
            if (_settings == null)
            {
                InitSettings();
            }

            // Setup datetime format
            Toys.Context.DateFormat = DateFormat;
        }

        /// <summary>
        /// Initialize SmartFormats.
        /// </summary>
        public static void InitSmartFormats()
        {
            if (!SmartFormats.Factory.Activate("<SMARTFORMATS_ACTIVATION_KEY>"))
            {
                throw new ErrorException(Localizer.AppContext_InitSmartFormats_SmartFormats_activation_error);
            }
        }

        /// <summary>
        /// Initializes license activator
        /// </summary>
        public static void InitLicenseActivator()
        {
        }

        /// <summary>
        /// Initializes application settings.
        /// </summary>
        public static void InitSettings()
        {
            // check for upgrade, per instance on first run
            if (Properties.Settings.Default.UpgradeRequired)
            {
                // Carries user-scoped settings over from the previous installed build once, then
                // clears the flag and saves so the upgrade does not run again.
                Properties.Settings.Default.Upgrade();
                Properties.Settings.Default.UpgradeRequired = false;
                Properties.Settings.Default.Save();
            }

            // The upgrade check above runs on every call, but the settings object is only created
            // once.
            if (_settings != null)
            {
                return;
            }

            // The global lock keeps other instances from reading the settings file while it is
            // being loaded.
            using (new GlobalLocker())
            {
                _settings = (Settings)Settings.Synchronized(new Settings());
            }
        }
        
        public static void InitBaseGUI()
        {
            // Initializes GUI settings
            Toys.Context.ConsoleMode = false;
            System.Windows.Forms.Application.EnableVisualStyles();
            
            // Shows the splash screen.
            
            if (!Toys.Context.ConsoleMode && string.Compare(CommandLine.CommRunProfile, "cmdline", true) != 0)
            {
                // The splash screen is skipped for the "cmdline" run profile (compared
                // case-insensitively), which has no window to hand off to.
                SplashScreen.ShowIt();
            }
            
        }

        /// <summary>
        /// Initializes export manager.
        /// </summary>
        /// <param name="config">path to the export config file</param>
        public static void InitExporting(string config)
        {
            try
            {
                // A failed migration is logged and ignored so startup goes on; export profiles
                // then start from whatever is at the new location.
                CopyPreviousVersionExportConfigIfFileDoesntExists();
            }
            catch (Exception ex)
            {
                Log.Error("Error copying previous config to the new app data dir.", ex);
            }

            // An explicit config path overrides the default profile file in the data folder.
            if (!string.IsNullOrEmpty(config))
            {
                ExportManager.ConfigPath = config;
            }
            else
            {
                ExportManager.ConfigPath = Path.Combine(Folders.DataFolder, Settings.ExportProfilesFileName);
            }

            ExportManager.AttachmentFileTypesPath = Path.Combine(Folders.DataFolder, Settings.AttachmentFileTypesFileName);
        }

        public static void CopyPreviousVersionExportConfigIfFileDoesntExists()
        {
            // Migration runs only when the new data folder has no profiles file, so an existing
            // file is never overwritten.
            string configPath = Path.Combine(Folders.DataFolder, Settings.ExportProfilesFileName);
            if (!new FileInfo(configPath).Exists)
            {
                DirectoryInfo di = new DirectoryInfo(Folders.DataFolder);

                // The data folder must exist before the old file can be moved into it.
                if (!di.Exists)
                {
                    di.Create();
                }

                FileInfo oldConfigPath = new FileInfo(Path.Combine(Folders.GetAppDataForPreviousVersion(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), false, PreviousProductName), Settings.ExportProfilesFileName));
                if (oldConfigPath.Exists)
                {
                    // The file is moved, not copied, so the previous version no longer finds its
                    // profiles file at the old location afterwards.
                    oldConfigPath.MoveTo(configPath);
                }
            }
        }

        
        /// <summary>
        /// Initializes application viewer.
        /// </summary>
        /// <param name="exitApp">return out parameter</param>
        public static void InitViewer(ref bool exitApp)
        {
            if (_viewer != null)
            {
                throw new CriticalException(Localizer.AppContext_InitViewer_Oops__Viewer_exists_);
            }

            Zaltenor.Forms.Context.Init();

            global::MailViewer.MainForm2 main = new global::MailViewer.MainForm2();
            // The main form reports that it is still loading; the caller is told to exit and no
            // viewer is registered.
            if (main.GetIsLoading())
            {
                exitApp = true;
                return;
            }

            // The handler removes itself on the first Load so post-start actions run only once.
            main.Load += new EventHandler(_MainForm_Load);

            _viewer = main;
            _viewer.Init();

            // With no stored language, the interface language is taken from the registry, first
            // "GUILANG" and then "INSTALL_LANG".
            if (string.IsNullOrEmpty(Settings.Language))
            {
                string lang = AppContext.ExtractValueFromRegistry("GUILANG");

                if (string.IsNullOrEmpty(lang))
                {
                    lang = ExtractValueFromRegistry("INSTALL_LANG");
                }

                if (!string.IsNullOrEmpty(lang))
                {
                    Settings.Language = lang;
                }
            }
            
            // Falls back to English when neither the settings nor the registry give a language.
            if (string.IsNullOrWhiteSpace(Settings.Language))
            {
                Settings.Language = "English.en-US";
            }

            LocalizerContext.LoadLanguage(Settings.Language);
        }

        /// <summary>
        /// Clean-ups application context.
        /// </summary>
        public static void Done()
        {
            // Stops background actions.
            ActionManager.CancelAll();

            // Destroys the main form.
            if (Viewer != null)
            {
                // Order matters: background actions are cancelled before the viewer is torn down,
                // and settings are saved under the global lock afterwards.
                _viewer.Done();
                _viewer = null;
            }

            // Destroys settings.
            if (Settings != null)
            {
                using (new GlobalLocker())
                {
                    _settings.Save();
                    _settings = null;
                }
            }

            TempFolder.CleanUp();
        }

        /// <summary>
        /// Notify about changes the settings.
        /// </summary>
        public static void SettingsChangedNotify()
        {
            if (SettingsChanged != null)
            {
                SettingsChanged(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Occurs immediately before the main form is loaded.
        /// </summary>
        /// <exception cref="ErrorException">Indicates a error.</exception>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Empty event arguments.</param>
        private static void _MainForm_Load(object sender, EventArgs e)
        {
            (sender as DevExpress.XtraEditors.XtraForm).Load -= new EventHandler(_MainForm_Load);

            // Checks application state on the startup.
            (new ActionAppPostStart()).Run();

            (sender as global::MailViewer.MainForm2).UpdateJobButtonState();

            // Subscribers are told the application is ready only after the post-start checks and
            // the job button update have run.
            if (Initialized != null)
            {
                Initialized(null, EventArgs.Empty);
            }

            // The splash screen is hidden last so it covers the whole startup sequence.
            SplashScreen.HideIt();
        }

        /// <summary>
        /// Extract a value from registry 
        /// </summary>
        /// <param name="param">REG_SZ parameter</param>
        internal static string ExtractValueFromRegistry(string param)
        {
            string wantedValue = null;
            // Key path is Software\<company>\<product>; the per-user value wins, and the
            // machine-wide value is only read when the per-user one is empty.
            string key = @"Software\" + Path.Combine(Application.CompanyName, Application.ProductName);

            wantedValue = Read64bitRegistryFrom32bitApp.RegistryWOW6432.GetRegKey32(Read64bitRegistryFrom32bitApp.RegHive.HKEY_CURRENT_USER, key, param);

            if (string.IsNullOrEmpty(wantedValue))
            {
                wantedValue = Read64bitRegistryFrom32bitApp.RegistryWOW6432.GetRegKey32(Read64bitRegistryFrom32bitApp.RegHive.HKEY_LOCAL_MACHINE, key, param);
            }

            return wantedValue;
        }
    }
}
