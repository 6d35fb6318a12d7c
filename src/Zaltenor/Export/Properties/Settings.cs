/*
 * The export's own user settings: the folder last chosen for an export.
 */
using System.Configuration;

namespace Zaltenor.Export.Properties
{
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default => defaultInstance;

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LastUsedFolder
        {
            get { return (string)this["LastUsedFolder"]; }
            set { this["LastUsedFolder"] = value; }
        }
    }
}
