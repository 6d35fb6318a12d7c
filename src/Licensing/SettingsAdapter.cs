/*
 * Exposes the application's settings object through ISettings, mapping Folder_Path onto the
 * setting for the last opened indexing-project folder.
 */
using Zaltenor.MV.Properties;

using MailIndexer.UI;

namespace Licensing
{
    /// <summary>
    /// Exposes the application settings to the indexer
    /// </summary>
    internal class SettingsAdapter : ISettings
    {
        public Zaltenor.MV.Properties.Settings UserSettings;
        public SettingsAdapter(Zaltenor.MV.Properties.Settings settings)
        {
            UserSettings = settings;
        }

        public string Folder_Path
        {
            get => UserSettings.LastOpenFolderIndexingProject;
            set
            {
                UserSettings.LastOpenFolderIndexingProject = value;
                // Saves at once, so every assignment persists all settings immediately.
                UserSettings.Save();
            }
        }
    }
}
