using System.Configuration;

namespace Zaltenor.MV.Properties
{
    /// <summary>
    /// The per-user settings of the previous builds' style (upgrade flag and the indexing tree's
    /// last folder), kept in the settings folder like Zaltenor.MV.Settings.
    /// </summary>
    [SettingsProvider(typeof(SettingsFolderProvider))]
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool UpgradeRequired
        {
            get { return (bool)this["UpgradeRequired"]; }
            set { this["UpgradeRequired"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LastOpenFolderIndexingProject
        {
            get { return (string)this["LastOpenFolderIndexingProject"]; }
            set { this["LastOpenFolderIndexingProject"] = value; }
        }
    }
}
