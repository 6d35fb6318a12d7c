/*
 * Holds the add-in's English interface text as public static string fields, and turns internal
 * setting names and drop-down values into those captions. The fields are writable statics, so code
 * may reassign them at run time, and every later read sees the new text, including reads made by
 * the two lookup methods. GetPEItemLocalization maps a property name to a caption and a
 * description. It takes most of these pairs from the SmartFormats localizer and a few CSV and
 * encoding pairs from this class. GetPEDropDownLocalization maps a drop-down value to its caption.
 * Both methods fall back to the name itself when nothing matches, and LocalizedItemPair lets a
 * list hold a name while showing a localized caption.
 */
using Zaltenor.SmartFormats;
using Zaltenor.Toys;
using FormatLocalizer = Zaltenor.SmartFormats.Localizer;

namespace Zaltenor.Export
{
    /// <summary>
    /// The SmartFormats class of the same name is reached through the FormatLocalizer alias,
    /// because inside this namespace the bare name Localizer resolves to this class.
    /// </summary>
    public static class Localizer
    {
        /// <summary>
        /// GetFileNameDialog_Solution names OK, Ignore and Abort in its own wording, so a
        /// translation that changes these captions must change that message too, or its
        /// instructions will point at buttons that are not there.
        /// </summary>
        public static string Button_OK = "OK";
        public static string Button_Cancel = "Cancel";
        public static string Button_Ignore = "Ignore";
        public static string Button_Abort = "Abort";
        public static string Button_Retry = "Retry";

        /// <summary>
        /// Short field labels; each has a TagHelp_ entry below with a longer explanation, so
        /// renaming one means checking its partner.
        /// </summary>
        public static string From = "From";
        public static string To = "To";
        public static string Subject = "Subject";
        public static string Sent = "Sent";
        public static string Received = "Received";
        public static string Exported = "Exported";
        public static string Increment = "Increment";
        public static string Source = "Source";
        public static string InternalPath = "Internal path";

        /// <summary>
        /// Section titles for the main export dialog's advanced settings, one for each option area
        /// whose hints follow.
        /// </summary>
        public static string ExportMailForm_AdvFormat = "Output Format Properties";
        public static string ExportMailForm_AdvMethod = "Output Method Properties";
        public static string ExportMailForm_AdvStore = "Advanced Store Properties";
        public static string ExportMailForm_AdvFolderTree = "Advanced Folder Tree Properties";
        public static string ExportMailForm_ArchiveSettings = "Archive Settings";

        /// <summary>
        /// The \n is a real line feed in the string, so this hint shows on two lines; the same
        /// holds for the other texts here that contain \n or \r\n.
        /// </summary>
        public static string ExportMailForm_Hint_ProfilesBox =
            "Create/Select predefined settings to provide quick export \nSimple to use: edit profile name and press Save button";

        /// <summary>
        /// Each option area (format, method, attachments, store, folder tree) has a Box hint for
        /// its selector and an Advanced hint for its extra settings.
        /// </summary>
        public static string ExportMailForm_Hint_ProfilesSave = "Save current profile";
        public static string ExportMailForm_Hint_ProfilesDelete = "Delete current profile";
        public static string ExportMailForm_Hint_FormatBox = "Select export file format";
        public static string ExportMailForm_Hint_FormatAdvanced = "Export format advanced settings";
        public static string ExportMailForm_Hint_MethodBox = "Specify how to export messages";
        public static string ExportMailForm_Hint_MethodAdvanced = "Advanced settings i.e. File name, Naming schema, etc";
        public static string ExportMailForm_Hint_AttachmentsBox = "What to do with attachments";
        public static string ExportMailForm_Hint_AttachmentsAdvanced = "Advanced settings for attachments export";
        public static string ExportMailForm_Hint_StoreBox = "Specify how to save exported messages";
        public static string ExportMailForm_Hint_StoreAdvanced = "Advanced settings for saving";
        public static string ExportMailForm_Hint_FolderTreeBox = "Generate folder tree for messages export";

        public static string ExportMailForm_Hint_FolderTreeAdvanced =
            "Advanced settings for message tree generation";

        public static string ExportMailForm_Hint_ShowPanelBox = "Show hint panel";
        public static string ExportMailForm_Hint_ShowPanelCtrl = "Hover mouse over UI element to see a hint about it";
        public static string ExportMailForm_Hint_Start = "Begin export";
        public static string ExportMailForm_Hint_Cancel = "Leave this dialog";


        public static string Export_PromptIfNotDefined = "<Prompt if not defined>";

        /// <summary>
        /// Explanations for the field labels above; TagHelp_Internal pairs with InternalPath even
        /// though the two names differ.
        /// </summary>
        public static string TagHelp_Exported = "Date and Time of the export operation";
        public static string TagHelp_From = "Name and Address of message sender";
        public static string TagHelp_Increment = "'Bates Stamp'-style naming convention of files";
        public static string TagHelp_Internal = "Internal path of message, for example /Inbox folder in email client";
        public static string TagHelp_Received = "Date and Time when the message was received";
        public static string TagHelp_Sent = "Date and Time when the message was submitted";

        public static string TagHelp_Source =
            "Transfer name of email file or email file format (EML, MSG or PST) ";

        public static string TagHelp_Subject = "Subject field of message";
        public static string TagHelp_To = "List of message recipients. Can be adjusted to use CC or BCC lists";

        /// <summary>
        /// The DragNDrop text has &lt;B&gt; tags around a backslash. The doubled backslash is a C#
        /// escape, so one backslash is shown. The tags only render as bold where the displaying
        /// control has HTML-style formatting enabled; elsewhere they appear as typed.
        /// </summary>
        public static string ExportNamePickControl_Elements = "Elements";
        public static string ExportNamePickControl_DragNDrop= "Drag and drop elements to edit box above or double click, use symbol <B>\\</B> to define folders";
        public static string ExportNamePickControl_TypeText = "Type text and drop elements to create exported folder tree and file naming schema";

        public static string PE_ExportNamePickControl_Title = "Export File Naming Schema Editor";

        /// <summary>
        /// The PE_Help_ texts and the PE_Caption_ texts below describe the same editor rows and are
        /// paired by the part after the prefix. The categoryRow captions and the zip store file
        /// caption have no help entry.
        /// </summary>
        public static string PE_Help_editorRowname = "Export profile name";
        public static string PE_Help_editorRowFormat = "File format of the exported messages";
        public static string PE_Help_editorRowAttach = "Message attachments export type";
        public static string PE_Help_editorRowAttachFileTypes = "Attachment file types";
        public static string PE_Help_editorRowAttachmentLabel = "Add attachment file name on the side of the page";
        public static string PE_Help_editorRowZipTarget = "Compress each exported item into zip archive";
        public static string PE_Help_editorRowGroup = "Message grouping style";
        public static string PE_Help_editorRowStore = "Exported items location";
        public static string PE_Help_editorRowNaming = "Exported items file name";
        public static string PE_Help_editorRowPickString = "Setup the advanced file naming schema (click ... button)";
        public static string PE_Help_editorRowEmptyName = "Action for empty generated file name";
        public static string PE_Help_editorRowPredefinedFolder = "Predefined folder";
        public static string PE_Help_editorRowFillEmpty = "Incrementally number files, starting at. Also you can input a text prefix before number";

        public static string PE_Caption_editorRowName = "ProfileName";
        public static string PE_Caption_categoryRowTarget = "Target";
        public static string PE_Caption_editorRowFormat = "Format";
        public static string PE_Caption_editorRowAttach = "Attachments";
        public static string PE_Caption_editorRowAttachFileTypes = "Attachment file types";
        public static string PE_Caption_editorRowAttachmentLabel = "Attachment label";
        public static string PE_Caption_editorRowZipTarget = "Zip target";
        public static string PE_Caption_categoryRowGroup = "Grouping";
        public static string PE_Caption_editorRowGroup = "Group messages";
        public static string PE_Caption_editorRowNaming = "File naming";
        public static string PE_Caption_editorRowPickString = "File naming schema";
        public static string PE_Caption_editorRowEmptyName = "Action on empty name";
        public static string PE_Caption_editorRowFillEmpty = "Index string";
        public static string PE_Caption_categoryRowStore = "Repository";
        public static string PE_Caption_editorRowStore = "Repository for result files";
        public static string PE_Caption_editorRowPredefinedFolder = "Export root folder";
        public static string PE_Caption_editorRowZipStoreFile = "Zip file name";

        public static string PE_Caption_categoryRowMisc = "Misc";

        /// <summary>
        /// Of the choice captions that follow, only the GroupMessages, ZipLevel, Orientation and
        /// ExistFile groups come back from GetPEDropDownLocalization.
        /// </summary>
        public static string PE_Item_Folder = "Folder";
        public static string PE_Item_Zip = "Zip";

        /// <summary>
        /// Rewrite, Ask and AddSuffix have twins in the ExistFile_ group. The drop-down lookup
        /// returns the ExistFile_ ones, so translating only these leaves the drop-down captions
        /// unchanged.
        /// </summary>
        public static string PE_Item_Rewrite = "Rewrite";
        public static string PE_Item_Ask = "Ask";
        public static string PE_Item_AddSuffix = "Add suffix";

        public static string PE_Item_SeparateFolder = "Each message to separate folder";
        public static string PE_Item_SeparateFile = "Each message to separate file";
        public static string PE_Item_SingleFile = "All messages in one file";
        public static string PE_Item_OrigFilename = "Same filename as email file";
        public static string PE_Item_Subject = "Same filename as subject";
        public static string PE_Item_CustomNamingSchema = "Custom naming schema";
        public static string PE_Item_FillIndex = "Fill with index string";
        public static string PE_Item_PromptFolder = "Prompt for export folder";
        public static string PE_Item_PredefinedFolder = "Predefined folder";

        public static string PE_Item_Orientation_Portrait = "Portrait";
        public static string PE_Item_Orientation_Landscape = "Landscape";

        /// <summary>
        /// GetPEDropDownLocalization selects each of these by comparing the incoming value with the
        /// matching ExportAttachmentAction description. For example, the InSubFolderLink
        /// description yields the "in subfolder and insert link" text.
        /// </summary>
        public static string PE_Item_GroupMessages_DontExport = "Do not export";
        public static string PE_Item_GroupMessages_AttachInSubfolder = "As file attachments in subfolder";
        public static string PE_Item_GroupMessages_AttachInSameFolder = "As file attachments in same folder";
        public static string PE_Item_GroupMessages_Include = "Convert and include as a part of the document";
        public static string PE_Item_GroupMessages_EmbedInDocument = "Embed as an attachment in the exported document";
        public static string PE_Item_GroupMessages_InSubFolderLink = "As file attachments in subfolder and insert link";
        public static string PE_Item_GroupMessages_InSameFolderLink = "As file attachments in same folder and insert link";

        /// <summary>
        /// Chosen by the drop-down lookup when the value equals the description of the matching
        /// ZipCompressLevel member.
        /// </summary>
        public static string PE_Item_ZipLevel_None= "None";
        public static string PE_Item_ZipLevel_Low = "Low";
        public static string PE_Item_ZipLevel_Medium = "Medium";
        public static string PE_Item_ZipLevel_High= "High";


        public static string PE_Item_ExistFile_AddSuffix= "Add suffix";
        public static string PE_Item_ExistFile_Overwrite= "Overwrite";
        public static string PE_Item_ExistFile_Ask= "Ask";



        /// <summary>
        /// Three instructions separated by \r\n, one per line; they name the OK, Ignore and Abort
        /// buttons by their English captions.
        /// </summary>
        public static string GetFileNameDialog_Solution =
            "Press OK to save file with specified name.\r\nPress Ignore to skip this message and continue exporting others.\r\nPress Abort to cancel exporting all messages.";

        /// <summary>
        /// Ends with \r\n, so any text placed after it starts on a new line.
        /// </summary>
        public static string GetFileNameDialog_Desc =
            "The file name generated by current naming schema is empty. \r\nSpecify file name for current message if you want to export it.\r\n";

        /// <summary>
        /// Texts for the editor of named attachment filters; FilterAlreadyExists is the message for
        /// a name that is already taken.
        /// </summary>
        public static string ExportAttachmentFileTypesEditor_FilterAlreadyExists = "Filter with this name alreay exists";
        public static string ExportAttachmentFileTypesEditor_Text = "Attachments filter editor";
        public static string ExportAttachmentFileTypesEditor_FilterName = "Filter name";
        public static string ExportAttachmentFileTypesEditor_FilterPattern = "Filter pattern";
        public static string ExportAttachmentFileTypesEditor_AddFilter = "Add filter";
        public static string ExportAttachmentFileTypesEditor_UpdateFilter = "Update filter";
        public static string ExportAttachmentFileTypesEditor_DeleteFilter = "Delete filter";

        /// <summary>
        /// ProgressDoneRemains has no {0} slot, so any counts must be joined to it rather than
        /// formatted into it.
        /// </summary>
        public static string EM_ErrorDuringExport = "Error during export";
        public static string EM_AbortedByUser = "Export aborted by user after error";
        public static string EM_ProgressDoneRemains = "Done, Remains";
        public static string EM_ErrorDuringExport2 = "Unexpected system error during export";

        public static string EM_ProgressAssemblingPdf = "Assembling the PDF Document";

        /// <summary>
        /// Format string: {0} receives the location of the failure list through string.Format. Any
        /// literal brace added to this text must be doubled, or formatting throws FormatException.
        /// </summary>
        public static string EM_LogFileLocation =
            "Some emails have failed to export. The list of emails that failed to be exported is in {0}. Please try to export these emails using another format";

        /// <summary>
        /// {0} appears twice and both places take the same argument; with a limit of 500 the text
        /// reads "up to 500 emails" and "the first 500".
        /// </summary>
        public static string EM_SelectedProfileLimitation =
            "The selected profile can export up to {0} emails to a single file. \nWhen selecting 'ALL' emails, it will export the first {0}";

        public static string Zip_SaveDialogTitle = "Select archive file name";
        /// <summary>
        /// Uses the file dialog filter syntax: descriptions and patterns alternate, separated by |.
        /// A translation must keep the pattern parts and an even number of segments, or assigning
        /// the text to a dialog's Filter throws ArgumentException.
        /// </summary>
        public static string Zip_SaveDialogFilter = "Zip files (*.zip)|*.zip|All files (*.*)|*.*";
        public static string Zip_SaveDialogCanceled = "Zip file name selection canceled";
        public static string Zip_ErrorEmptyName = "Zip file name is empty";
        public static string Zip_ErrorInitZipComponent = "Can't init Zip component";

        public static string Folder_ErrorInitFolderRepository = "Can't init Folder repository";
        public static string Folder_SelectionCanceled = "Folder selection canceled";
        public static string Folder_SpecifyFilename = "Specify message file name";
        public static string Folder_SpecifyFilenameFor = "Specify message file name for";
        public static string Folder_EmptyNameOnEmptyName = "New file name is not selected for empty file name";
        public static string Folder_OverwriteExistingFile = "Overwrite existing file as ... ";
  
        /// <summary>
        /// The trailing space keeps a file name that is concatenated onto this text apart from the
        /// message; the same holds for Folder_ErrorCantCommitFile.
        /// </summary>
        public static string Folder_ErrorSavingAttachment =
            "Folder Repository - Store attachment: Can't save attachment file ";

        public static string Folder_ErrorDeleteFilesAfterZip = "Error deleting files after archieving";
        public static string Folder_ErrorCantCommitFile = "Folder repository: can't commit file ";


        public static string Pdf_ErrorSavingAttachment = "PDF Error:  Unable to Save File";


        //exporters
        public static string Encoding_Caption = "Encoding";
        /// <summary>
        /// The Encoding, CSVSeparator and CSVExportBody pairs are the only ones
        /// GetPEItemLocalization takes from this class; every other property name uses the
        /// SmartFormats localizer.
        /// </summary>
        public static string Encoding_Desc = "Output text file encoding";

        public static string CSVSeparator_Caption = "CSV separator";
        public static string CSVSeparator_Desc = "Fields separator symbol";


        public static string CSVExportBody_Caption = "CSV export body";
        public static string CSVExportBody_Desc = "Include body as additional field";

        public static string CSVExportAll_Desc = "Export all fields";

        /// <summary>
        /// Message text only: the 255 and 248 limits are just words here, and nothing in this class
        /// enforces them.
        /// </summary>
        public static string Exception_PathTooLong =
            "The specified path, file name, or both are too long. The fully qualified file name must be less than 255 characters, and the directory name must be less than 248 characters.";

        /// <summary>
        /// 'CopyFailedTo' matches the property name that GetPEItemLocalization handles, so renaming
        /// that setting means editing this text as well.
        /// </summary>
        public static string Exception_CopyFailedTo = "Error copy message to folder from setting 'CopyFailedTo'";

        public static string WizardExportProfile_Caption = "New export profile setup";

        public static string WizardExportProfile_Welcome_IntroductionText =
            "This wizard helps you to create the new export profile in two simple steps. It's simple!";

        public static string WizardExportProfile_Welcome_ProceedText = "To continue, click Next";
        public static string WizardExportProfile_Welcome_Text = "New export profile creation";
        /// <summary>
        /// In WinForms the &amp; marks the next letter as the keyboard access key, so &amp;Next
        /// lets Alt+N press the button. A literal ampersand in a translation must be written
        /// &amp;&amp;.
        /// </summary>
        public static string WizardExportProfile_CancelText = "&Cancel";
        public static string WizardExportProfile_PreviousText = "< &Back";
        public static string WizardExportProfile_NextText = "&Next >";
        public static string WizardExportProfile_FinishText = "&Finish";
        public static string WizardExportProfile_HelpText = "&Help";
        /// <summary>
        /// The wizard texts describe two pages, Page0 and Page1, which the step counters number
        /// from one.
        /// </summary>
        public static string WizardExportProfile_Step1of2 = "Step 1 of 2";
        public static string WizardExportProfile_Step2of2 = "Step 2 of 2";

        public static string WizardExportProfile_Page0_DescriptionText =
            "Please enter new profile name and select desired exporting file format";

        public static string WizardExportProfile_Page1_DescriptionText = "Please define where and how to save the export result";
        public static string WizardExportProfile_ProfileName = "Enter the profile name";
        public static string WizardExportProfile_Format = "Select export file format";
        public static string WizardExportProfile_SaveTo = "Save exported items to";
        public static string WizardExportProfile_ExportTo = "Export messages to";
        public static string WizardExportProfile_BrowseButtonText = "Browse";

        public static string Export_SourceFormatString = "Source Format";
        public static string Export_OnlyAttachmentsString = "Only Attachments";
        public static string Export_FolderString = "Folder";
        public static string Export_ZipArchiveString = "Zip Archive";

//localization stuff
        public class LocalizedItemPair
        {
            /// <summary>
            /// Caption is the text shown to the user and Name is the internal key; both can be
            /// replaced after construction through their setters.
            /// </summary>
            private string caption;

            private string name;

            public string Name
            {
                get { return name; }
                set { name = value; }
            }

            public string Caption
            {
                get { return caption; }
                set { caption = value; }
            }

            /// <summary>
            /// Stores the arguments as given; it does not check for null or empty values.
            /// </summary>
            public LocalizedItemPair(string name, string caption)
            {
                Name = name;
                Caption = caption;
            }

            /// <summary>
            /// List controls such as a WinForms ComboBox display an item's ToString. Returning
            /// Caption therefore shows the localized text, while code still reads Name to know
            /// which item was picked.
            /// </summary>
            public override string ToString()
            {
                return Caption;
            }
        }


        /// <summary>
        /// Looks up the caption and description for a property-editor row by its property name. An
        /// unknown name such as "Foo" comes back as caption "Foo" with an empty description. A null
        /// name also reaches the default branch and yields a null caption.
        /// </summary>
        public static void GetPEItemLocalization(string itemName, out string itemCaption, out string itemDescription)
        {
            // The empty defaults matter for the PDF/A case, which sets only the description and so
            // returns an empty caption.
            itemDescription = string.Empty;
            itemCaption = string.Empty;

            // Matching is case-sensitive and ordinal, so "PageSize" and "Pagesize" are separate
            // cases with different caption pairs, as are "CustomPageWidth" and "CustomPagesize".
            switch (itemName)
            {
                case "Title":
                    itemCaption = FormatLocalizer.Caption_Title;
                    itemDescription = FormatLocalizer.Desc_Title;
                    break;
                case "Quality":
                    itemCaption = FormatLocalizer.Caption_Quality;
                    itemDescription = FormatLocalizer.Desc_Quality;

                    break;
                case "Scale":
                    itemCaption = FormatLocalizer.Caption_Scale;
                    itemDescription = FormatLocalizer.Desc_Scale;

                    break;
                case "LockAspectRatio":
                    itemCaption = FormatLocalizer.Caption_LockAspectRatio;
                    itemDescription = FormatLocalizer.Desc_LockAspectRatio;

                    break;
                case "Height":
                    itemCaption = FormatLocalizer.Caption_Height;
                    itemDescription = FormatLocalizer.Desc_Height;

                    break;
                case "Width":
                    itemCaption = FormatLocalizer.Caption_Width;
                    itemDescription = FormatLocalizer.Desc_Width;

                    break;
                case "PageSize":
                    itemCaption = FormatLocalizer.Caption_PageSize;
                    itemDescription = FormatLocalizer.Desc_PageSize;

                    break;
                case "CustomPageWidth":
                    itemCaption = FormatLocalizer.Caption_CustomPageWidth;
                    itemDescription = FormatLocalizer.Desc_CustomPageWidth;

                    break;
                case "CustomPageHeight":
                    itemCaption = FormatLocalizer.Caption_CustomPageHeight;
                    itemDescription = FormatLocalizer.Desc_CustomPageHeight;

                    break;
                case "Orientation":
                    itemCaption = FormatLocalizer.Caption_Orientation;
                    itemDescription = FormatLocalizer.Desc_Orientation;
                    break;
                case "RootFolder":
                    itemCaption = FormatLocalizer.Caption_RootFolder;
                    itemDescription = FormatLocalizer.Desc_RootFolder;
                    break;
                case "OnExistingFile":
                    itemCaption = FormatLocalizer.Caption_OnExistingFile;
                    itemDescription = FormatLocalizer.Desc_OnExistingFile;
                    break;
                case "StopOnError":
                    itemCaption = FormatLocalizer.Caption_StopOnError;
                    itemDescription = FormatLocalizer.Desc_StopOnError;
                    break;
                case "CopyFailedTo":
                    itemCaption = FormatLocalizer.Caption_CopyFailedTo;
                    itemDescription = FormatLocalizer.Desc_CopyFailedTo;
                    break;
                // These three cases read this class's own fields, so reassigning Encoding_Caption
                // changes what the next call returns. "Separator", for example, gives "CSV
                // separator" and "Fields separator symbol".
                case "Encoding":
                    itemCaption = Encoding_Caption;
                    itemDescription = Encoding_Desc;
                    break;
                case "Separator":
                    itemCaption = CSVSeparator_Caption;
                    itemDescription = CSVSeparator_Desc;
                    break;
                case "ExportBody":
                    itemCaption = CSVExportBody_Caption;
                    itemDescription = CSVExportBody_Desc;
                    break;
                case "ZipFile":
                    itemCaption = FormatLocalizer.Caption_ZipFile;
                    itemDescription = FormatLocalizer.Desc_ZipFile;
                    break;
                case "ZipLevel":
                    itemCaption = FormatLocalizer.Caption_ZipLevel;
                    itemDescription = FormatLocalizer.Desc_ZipLevel;
                    break;
                case "ZipPasswd":
                    itemCaption = FormatLocalizer.Caption_ZipPasswd;
                    itemDescription = FormatLocalizer.Desc_ZipPasswd;
                    break;
                case "FileNaming":
                    itemCaption = FormatLocalizer.Caption_FileNaming;
                    itemDescription = FormatLocalizer.Desc_FileNaming;
                    break;
                case "InvalidNameHandler":
                    itemCaption = FormatLocalizer.Caption_InvalidNameHandler;
                    itemDescription = FormatLocalizer.Desc_InvalidNameHandler;
                    break;
                case "FillString":
                    itemCaption = FormatLocalizer.Caption_FillString;
                    itemDescription = FormatLocalizer.Desc_FillString;
                    break;
                case "SingleFile":
                    itemCaption = FormatLocalizer.Caption_SingleFile;
                    itemDescription = FormatLocalizer.Desc_SingleFile;
                    break;
                case "ImagesOutPath":
                    itemCaption = FormatLocalizer.Caption_ImagesOutPath;
                    itemDescription = FormatLocalizer.Desc_ImagesOutPath;
                    break;
                case "Pagesize":
                    itemCaption = FormatLocalizer.Caption_Pagesize;
                    itemDescription = FormatLocalizer.Desc_Pagesize;
                    break;
                case "CustomPagesize":
                    itemCaption = FormatLocalizer.Caption_CustomPagesize;
                    itemDescription = FormatLocalizer.Desc_CustomPagesize;
                    break;
                case "SinglePage":
                    itemCaption = FormatLocalizer.Caption_SinglePage;
                    itemDescription = FormatLocalizer.Desc_SinglePage;
                    break;
                case "ImagesFileNamePattern":
                    itemCaption = FormatLocalizer.Caption_ImagesFileNamePattern;
                    itemDescription = FormatLocalizer.Desc_ImagesFileNamePattern;
                    break;
                case "ExtractedImages":
                    itemCaption = FormatLocalizer.Caption_ExtractedImages;
                    itemDescription = FormatLocalizer.Desc_ExtractedImages;
                    break;
                // The key is the full display text, including its spaces and parentheses. Only the
                // description is set, so the caption stays the empty string assigned at the start
                // of the method.
                case "ISO 19005-1 (PDF/A)":
                    itemDescription = FormatLocalizer.Desc_ISO_19005_1;
                    break;


                // Unmatched names are shown as they are, which gives a readable but untranslated
                // caption and no description.
                default:
                    itemCaption = itemName;
                    break;
            }
        }


        /// <summary>
        /// Maps a drop-down value to its display caption. Attachment actions and zip levels are
        /// matched against the strings their enum members' GetDescription returns, so changing
        /// those descriptions changes which values are recognised. The remaining values are matched
        /// as literal names. The first match returns at once, and anything unmatched, including
        /// null, comes back unchanged.
        /// </summary>
        public static void GetPEDropDownLocalization(string itemName, out string itemCaption)
        {
            itemCaption = itemName;

            // Attachment actions are tested first, then zip levels, then the literal names; if two
            // descriptions had the same text, the earlier test would decide the caption.
            if (itemName == ExportAttachmentAction.DoNotExport.GetDescription())
            {
                itemCaption = PE_Item_GroupMessages_DontExport;
                return;
            }

            if (itemName == ExportAttachmentAction.InSubFolder.GetDescription())
            {
                itemCaption = PE_Item_GroupMessages_AttachInSubfolder;
                return;
            }
            if (itemName == ExportAttachmentAction.InSameFolder.GetDescription())
            {
                itemCaption = PE_Item_GroupMessages_AttachInSameFolder;
                return;
            }


            if (itemName == ExportAttachmentAction.ConvertInclude.GetDescription())
            {
                itemCaption = PE_Item_GroupMessages_Include;
                return;
            }


            if (itemName == ExportAttachmentAction.Embed.GetDescription())
            {
                itemCaption = PE_Item_GroupMessages_EmbedInDocument;
                return;
            }
            if (itemName == ExportAttachmentAction.InSubFolderLink.GetDescription())
            {
                itemCaption = PE_Item_GroupMessages_InSubFolderLink;
                return;
            }
            if (itemName == ExportAttachmentAction.InSameFolderLink.GetDescription())
            {
                itemCaption = PE_Item_GroupMessages_InSameFolderLink;
                return;
            }

            // For example, a value equal to ZipCompressLevel.High's description returns the
            // PE_Item_ZipLevel_High text rather than the description itself.
            if (itemName == ZipCompressLevel.None.GetDescription())
            {
                itemCaption = PE_Item_ZipLevel_None;
                return;
            }
            if (itemName == ZipCompressLevel.Low.GetDescription())
            {
                itemCaption = PE_Item_ZipLevel_Low;
                return;
            }
            if (itemName == ZipCompressLevel.Medium.GetDescription())
            {
                itemCaption = PE_Item_ZipLevel_Medium;
                return;
            }
            if (itemName == ZipCompressLevel.High.GetDescription())
            {
                itemCaption = PE_Item_ZipLevel_High;
                return;
            }

            // Orientation and existing-file choices arrive as plain names: "AddSuffix" maps to
            // "Add suffix", while a value such as "Rewrite" is not listed and comes back as
            // "Rewrite".
            switch (itemName)
            {
                case "Portrait":
                    itemCaption = PE_Item_Orientation_Portrait;
                    break;
                case "Landscape":
                    itemCaption = PE_Item_Orientation_Landscape;
                    break;

                case "AddSuffix":
                    itemCaption = PE_Item_ExistFile_AddSuffix;
                    break;
                case "Overwrite":
                    itemCaption = PE_Item_ExistFile_Overwrite;
                    break;
                case "Ask":
                    itemCaption = PE_Item_ExistFile_Ask;
                    break;
                default:
                    itemCaption = itemName;
                    break;
            }
        }
    }
}
