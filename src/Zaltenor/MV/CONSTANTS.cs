namespace Zaltenor.MV
{
    /// <summary>
    /// Fixed strings of the actions (file suffixes, export profile property names, registry names,
    /// helper programs). The callers named it Environment.CONSTANTS; a namespace "Environment" at
    /// the top level would hide System.Environment from every file of the program, so it stands
    /// in Zaltenor.MV, where the actions find it.
    /// </summary>
    internal static class CONSTANTS
    {
        // ActionPdfAdd: the temporary PDF and the export profile it sets up (004 ExportProfile
        // property names: the single file named by the method, the folder of the store).
        public const string ActionPdfAdd_DoWork_pdf = ".pdf";
        public const string ActionPdfAdd_RdExportAddin_MethodPropertyName = "SingleFileMethod";
        public const string ActionPdfAdd_RdExportAddin_MailListName = "Predefined";
        public const string ActionPdfAdd_RdExportAddin_StoreProperties = "RootFolder";
        public const string ActionPdfAdd_RdExportAddin_MiscProperties = "OnExistingFile";
        public const string ActionPdfAdd_RdExportAddin_MiscProperties_2 = "SingleFileName";
        public const string ActionPdfAdd_ActionPdfAddForm_DoWork_Updated = "_updated";

        // ActionPdfAdd progress text: "<step> / <total>: <what the exporter reports>".
        public const string ActionPdfAdd_Ignore_Progress = "^(.+)$";
        public const string ActionPdfAdd_Ignore_Progress_ = "";
        public const string ActionPdfAdd_Ignore_Progress__3 = " / ";
        public const string ActionPdfAdd_Ignore_Progress__4 = ": ";
        public const string ActionPdfAdd_Ignore_Progress__5 = "";

        // ActionSaveMailAs: joins two file dialog filters.
        public const string CONST_STRING_ = "|";

        // ActionReplyAndForward: the reply helper and how its arguments and the mail client are found.
        public const string ActionReplyAndForward_Decorator = "\"";
        public const string ActionReplyAndForward_DoWork_OutlookAddin = "EmailSender.exe";
        public const string ActionReplyAndForward_DoWork_MSStoreMailClientAddin = "EmailSender.exe";
        public const string ActionReplyAndForward_GetDefaultMailClient_outlook = "outlook";
        public const string ActionReplyAndForward_GetDefaultMailClient_thunderbird = "thunderbird";
        public const string ActionReplyAndForward_GetDefaultMailClient_WindowsMail = "WindowsMail";
        public const string ActionReplyAndForward_GetDefaultMailClientFromRegistry = @"\Application";
        public const string ActionReplyAndForward_GetDefaultMailClientFromRegistry_applicationUserModelID = "AppUserModelID";
        public const string ActionReplyAndForward_CheckRegistry_SOFTWARE_ = @"SOFTWARE\Clients\Mail\";
        public const string ActionReplyAndForward_CheckRegistry_friendlyname = "FriendlyName";
    }
}
