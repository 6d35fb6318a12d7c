/*
 * Gives each user setting a typed property that reads and writes the ApplicationSettingsBase
 * indexer under a key equal to the property name, and unboxes the stored object to the property's
 * type. When no value is stored, the DefaultSettingValue text is converted to the property type by
 * the settings system, so text becomes a bool, an int, a Point, a Size or an enum value.
 * Assignments change only the in-memory value until the base class's Save is called.
 */
using System.Configuration;

namespace Zaltenor.MV
{
    /// <summary>
    /// The application settings, kept in the settings folder (AppContext.SettingsPath) by
    /// SettingsFolderProvider. Defaults where no value was saved yet.
    /// </summary>
    [SettingsProvider(typeof(SettingsFolderProvider))]
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// UserScopedSetting marks a value that each user may change at run time and that Save
        /// writes back; every property in this class carries it.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ActivationProxyEnabled
        {
            // The key must match the property name exactly; an unknown key makes the indexer throw
            // SettingsPropertyNotFoundException. The cast unboxes, so a stored object of another
            // type throws InvalidCastException.
            get { return (bool)this["ActivationProxyEnabled"]; }
            // Assigning goes through the base indexer, which raises SettingChanging and
            // PropertyChanged; nothing is persisted here.
            set { this["ActivationProxyEnabled"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ActivationProxyHost
        {
            get { return (string)this["ActivationProxyHost"]; }
            set { this["ActivationProxyHost"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ActivationProxyUser
        {
            get { return (string)this["ActivationProxyUser"]; }
            set { this["ActivationProxyUser"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ActivationProxyPassword
        {
            get { return (string)this["ActivationProxyPassword"]; }
            set { this["ActivationProxyPassword"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool AddSignature
        {
            get { return (bool)this["AddSignature"]; }
            set { this["AddSignature"] = value; }
        }

        /// <summary>
        /// The default is a file name with no directory part.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("AttachmentFileTypes.xml")]
        public string AttachmentFileTypesFileName
        {
            get { return (string)this["AttachmentFileTypesFileName"]; }
            set { this["AttachmentFileTypesFileName"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool CopyPasteEmails
        {
            get { return (bool)this["CopyPasteEmails"]; }
            set { this["CopyPasteEmails"] = value; }
        }

        /// <summary>
        /// Used as a .NET custom date format, where case matters: MM is the month and mm the
        /// minutes. ucMailViewer.ShowMail passes AppContext.Settings.DateFormat to
        /// MailHTMLFormatter.FormatMessage.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("MM/dd/yyyy hh:mm:ss")]
        public string DateFormat
        {
            get { return (string)this["DateFormat"]; }
            set { this["DateFormat"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool DeleteMailEnabled
        {
            get { return (bool)this["DeleteMailEnabled"]; }
            set { this["DeleteMailEnabled"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool DisplayPSTOSTMessages
        {
            get { return (bool)this["DisplayPSTOSTMessages"]; }
            set { this["DisplayPSTOSTMessages"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool DisplayRemoteImages
        {
            get { return (bool)this["DisplayRemoteImages"]; }
            set { this["DisplayRemoteImages"] = value; }
        }

        /// <summary>
        /// The ResultsLimited and AllLimited display modes refer to this limit. The text "10000" is
        /// parsed to an int.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("10000")]
        public int DisplayResultsLimit
        {
            get { return (int)this["DisplayResultsLimit"]; }
            set { this["DisplayResultsLimit"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("DockLayout.xml")]
        public string DockLayoutFileName
        {
            get { return (string)this["DockLayoutFileName"]; }
            set { this["DockLayoutFileName"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool DragAndDropEmails
        {
            get { return (bool)this["DragAndDropEmails"]; }
            set { this["DragAndDropEmails"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ExplorerStartFolder
        {
            get { return (string)this["ExplorerStartFolder"]; }
            set { this["ExplorerStartFolder"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ExportMailFormLastUsedProfile
        {
            get { return (string)this["ExportMailFormLastUsedProfile"]; }
            set { this["ExportMailFormLastUsedProfile"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("ExportProfiles.xml")]
        public string ExportProfilesFileName
        {
            get { return (string)this["ExportProfilesFileName"]; }
            set { this["ExportProfilesFileName"] = value; }
        }

        /// <summary>
        /// Parsed from "15" into an int; no range is checked here, so zero or a negative value is
        /// returned unchanged.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("15")]
        public int ExportThreadsCount
        {
            get { return (int)this["ExportThreadsCount"]; }
            set { this["ExportThreadsCount"] = value; }
        }

        /// <summary>
        /// No unit or range is stated or checked by this property.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("1200")]
        public int ExportTimeout
        {
            get { return (int)this["ExportTimeout"]; }
            set { this["ExportTimeout"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool FileAssocPopup_DontShowAgain
        {
            get { return (bool)this["FileAssocPopup_DontShowAgain"]; }
            set { this["FileAssocPopup_DontShowAgain"] = value; }
        }

        /// <summary>
        /// ucMailViewer.ShowMail passes AppContext.Settings.FontFamilyName to FormatMessage; the
        /// default is an empty string of text.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string FontFamilyName
        {
            get { return (string)this["FontFamilyName"]; }
            set { this["FontFamilyName"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ForwardEnabled
        {
            get { return (bool)this["ForwardEnabled"]; }
            set { this["ForwardEnabled"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool IncludeMailFolderSubfolders
        {
            get { return (bool)this["IncludeMailFolderSubfolders"]; }
            set { this["IncludeMailFolderSubfolders"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Language
        {
            get { return (string)this["Language"]; }
            set { this["Language"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LastOpenFolder
        {
            get { return (string)this["LastOpenFolder"]; }
            set { this["LastOpenFolder"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool LoadPSTAtStartUp
        {
            get { return (bool)this["LoadPSTAtStartUp"]; }
            set { this["LoadPSTAtStartUp"] = value; }
        }

        /// <summary>
        /// The text "100, 100" is converted to a Point with X first and Y second.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("100, 100")]
        public System.Drawing.Point MainFormLocation
        {
            get { return (System.Drawing.Point)this["MainFormLocation"]; }
            set { this["MainFormLocation"] = value; }
        }

        /// <summary>
        /// The text "1024, 768" is converted to a Size with width first and height second.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("1024, 768")]
        public System.Drawing.Size MainFormSize
        {
            get { return (System.Drawing.Size)this["MainFormSize"]; }
            set { this["MainFormSize"] = value; }
        }

        /// <summary>
        /// The default text is the name of a FormWindowState member and is parsed to that enum
        /// value.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Normal")]
        public System.Windows.Forms.FormWindowState MainFormState
        {
            get { return (System.Windows.Forms.FormWindowState)this["MainFormState"]; }
            set { this["MainFormState"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool OpenPSTWithExplorerTree
        {
            get { return (bool)this["OpenPSTWithExplorerTree"]; }
            set { this["OpenPSTWithExplorerTree"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ReplyEnabled
        {
            get { return (bool)this["ReplyEnabled"]; }
            set { this["ReplyEnabled"] = value; }
        }

        /// <summary>
        /// Unlike every other property here, this one has no DefaultSettingValue, so no default
        /// text is converted for it.
        /// </summary>
        [UserScopedSetting]
        public System.Collections.Specialized.StringCollection SearchHistory
        {
            get { return (System.Collections.Specialized.StringCollection)this["SearchHistory"]; }
            set { this["SearchHistory"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Skin
        {
            get { return (string)this["Skin"]; }
            set { this["Skin"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string TreeModeSinglePST
        {
            get { return (string)this["TreeModeSinglePST"]; }
            set { this["TreeModeSinglePST"] = value; }
        }

        /// <summary>
        /// ucMailViewer.ShowMail passes AppContext.Settings.UsePlainTextBody to FormatMessage
        /// together with the date format and font family.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool UsePlainTextBody
        {
            get { return (bool)this["UsePlainTextBody"]; }
            set { this["UsePlainTextBody"] = value; }
        }

        /// <summary>
        /// The default is 0; as with the other int settings, no range is checked here.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int WaitBeforeExploreTimeout
        {
            get { return (int)this["WaitBeforeExploreTimeout"]; }
            set { this["WaitBeforeExploreTimeout"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("5000")]
        public int WaitBeforeInfoClearTimeout
        {
            get { return (int)this["WaitBeforeInfoClearTimeout"]; }
            set { this["WaitBeforeInfoClearTimeout"] = value; }
        }

        /// <summary>
        /// The key keeps the property's name as it stands, lowercase start included, because the
        /// indexer looks it up by that exact spelling.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool nbgAdvancedSearchVisible
        {
            get { return (bool)this["nbgAdvancedSearchVisible"]; }
            set { this["nbgAdvancedSearchVisible"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool nbgFavoritesVisible
        {
            get { return (bool)this["nbgFavoritesVisible"]; }
            set { this["nbgFavoritesVisible"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool nbgMailVisible
        {
            get { return (bool)this["nbgMailVisible"]; }
            set { this["nbgMailVisible"] = value; }
        }
    }
}
