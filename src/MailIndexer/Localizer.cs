/*
 * Holds the user-facing text used by the UI as public static string fields, which screens read at
 * the moment they build or refresh captions, titles and messages. Most fields start out holding
 * their own name, while a few hold plain display words such as "Name", "Delete", "Remove", "OK"
 * and "Cancel". The fields are static and writable rather than const or readonly, so code can
 * replace their values at runtime. Readers such as ErrorReport's localizer-update handler then
 * pick up the new text the next time they run. Some of these values also serve as data-binding
 * field names, not only as display text.
 */
namespace MailIndexer
{
  /// <summary>
  /// A static class with static fields, so there is one shared copy of every string for the whole
  /// process. An assignment anywhere changes the text for every later reader. Text already copied
  /// into a control keeps its old value until that control reads the field again.
  /// </summary>
  public static class Localizer
  {
    /// <summary>
    /// Fields whose value equals their own name act as keys. Until something replaces the value,
    /// that key is exactly what the user sees on screen.
    /// </summary>
    public static string Index_Emails = "Index_Emails";
    public static string Indexing_projects = "Indexing_projects";
    /// <summary>
    /// The ErrorReport grid uses this value both as the column caption and as the column's
    /// FieldName. The grid binds the column to the IndexingErrorDisplayWrapper property with that
    /// name, so the value must stay "Project" for the column to show data.
    /// </summary>
    public static string Project = "Project";
    /// <summary>
    /// Like Project, this value is the FieldName of the ErrorReport file column. It must match the
    /// wrapper's File property, so replacing it with translated text would leave that column empty.
    /// </summary>
    public static string File = "File";
    public static string Are_you_sure_you_want_to_delete_project__0__ = "Are_you_sure_you_want_to_delete_project__0__";
    public static string Confirm = "Confirm";
    public static string Error = "Error";
    public static string Are_you_sure_you_want_to_delete__0__ = "Are_you_sure_you_want_to_delete__0__";
    public static string Node_for_the_project__0__not_found_ = "Node_for_the_project__0__not_found_";
    public static string Emails___0_duration_1 = "Emails___0_duration_1";
    public static string Not_indexed = "Not_indexed";
    public static string Indexing__0__of__1____2______Duration___3_ = "Indexing__0__of__1____2______Duration___3_";
    public static string Indexing_message__0___Duration___1_ = "Indexing_message__0___Duration___1_";
    public static string Error_indexing_resource__Error_message__0_ = "Error_indexing_resource__Error_message__0_";
    public static string Queued = "Queued";
    public static string Indexing_status_unknown_ = "Indexing_status_unknown_";
    public static string File_doesn_t_exist_ = "File_doesn_t_exist_";
    public static string Resource_with_the_same_path_already_exists_within_this_project_ = "Resource_with_the_same_path_already_exists_within_this_project_";
    public static string Resource_with_the_same_path_already_exists_within_a_project_ = "Resource_with_the_same_path_already_exists_within_a_project_";
    public static string File_extension_is_not_supported_ = "File_extension_is_not_supported_";
    public static string Not_implemented_ = "Not_implemented_";
    public static string Total_files___0___Indexed___1___In_Progress___2___Not_Indexed___3___In_Error___4_ = "Total_files___0___Indexed___1___In_Progress___2___Not_Indexed___3___In_Error___4_";
    public static string Project_with_the_same_name_already_exists_ = "Project_with_the_same_name_already_exists_";
    public static string Project_with_that_name_doesn_t_exist_ = "Project_with_that_name_doesn_t_exist_";
    public static string Project_name_is_empty_ = "Project_name_is_empty_";
    /// <summary>
    /// Unlike the key-style entries, this field starts with readable text. It shows as-is even if
    /// no replacement text is ever loaded.
    /// </summary>
    public static string IndexingProjectsTree_treeListColumnName_Caption = "Name";
    public static string IndexingProjectsTree_treeListColumnStatus_Caption = "IndexingProjectsTree_treeListColumnStatus_Caption";
    public static string IndexingProjectsTree_restartToolStripMenuItem_Text = "IndexingProjectsTree_restartToolStripMenuItem_Text";
    public static string IndexingProjectsTree_toolStripButtonAddProject_Text = "IndexingProjectsTree_toolStripButtonAddProject_Text";
    public static string IndexingProjectsTree_toolStripButtonAddProject_ToolTipText = "IndexingProjectsTree_toolStripButtonAddProject_ToolTipText";
    /// <summary>
    /// The remove-project button label starts as "Delete". The resource-removal button label
    /// further down starts as "Remove", which keeps the two actions visually distinct.
    /// </summary>
    public static string IndexingProjectsTree_toolStripButtonRemoveProject_Text = "Delete";
    public static string IndexingProjectsTree_toolStripButtonRemoveProject_ToolTipText = "IndexingProjectsTree_toolStripButtonRemoveProject_ToolTipText";
    public static string IndexingProjectsTree_toolStripButtonAddFile_Text = "IndexingProjectsTree_toolStripButtonAddFile_Text";
    public static string IndexingProjectsTree_toolStripButtonAddFile_ToolTipText = "IndexingProjectsTree_toolStripButtonAddFile_ToolTipText";
    public static string IndexingProjectsTree_toolStripButtonAddFolder_Text = "IndexingProjectsTree_toolStripButtonAddFolder_Text";
    public static string IndexingProjectsTree_toolStripButtonAddFolder_ToolTipText = "IndexingProjectsTree_toolStripButtonAddFolder_ToolTipText";
    public static string IndexingProjectsTree_toolStripButtonRemoveResource_Text = "Remove";
    public static string IndexingProjectsTree_toolStripButtonRemoveResource_ToolTipText = "IndexingProjectsTree_toolStripButtonRemoveResource_ToolTipText";
    public static string IndexingProjectsTree_openFileDialog1_Filter = "IndexingProjectsTree_openFileDialog1_Filter";
    public static string Import_Emails = "Import_Emails";
    public static string From_this_computer = "From_this_computer";
    public static string Attached_Drive = "Attached_Drive";
    public static string Manually_select_files = "Manually_select_files";
    public static string Project_name_should_not_be_empty_ = "Project_name_should_not_be_empty_";
    public static string NewProjectDialog_labelProjectName_Text = "NewProjectDialog_labelProjectName_Text";
    /// <summary>
    /// Both dialog buttons start with ready-to-show labels, matching the separate OK and Cancel
    /// fields further down.
    /// </summary>
    public static string NewProjectDialog_buttonOK_Text = "OK";
    public static string NewProjectDialog_buttonCancel_Text = "Cancel";
    public static string NewProjectDialog_Text = "NewProjectDialog_Text";
    public static string NewProjectDialog_labelBackgroundColor_Text = "NewProjectDialog_labelBackgroundColor_Text";
    public static string NewProjectDialog_labelForegroundColor_Text = "NewProjectDialog_labelForegroundColor_Text";
    public static string Path = "Path";
    public static string Cancel = "Cancel";
    public static string OK = "OK";
    public static string Add_to_Existing_Project = "Add_to_Existing_Project";
    public static string Create_New_Project = "Create_New_Project";
    public static string Select_All = "Select_All";
    public static string Select_files_to_import_to_the_project = "Select_files_to_import_to_the_project";
    public static string Select_removable_drive_s__to_search_ = "Select_removable_drive_s__to_search_";
    public static string Select_network_drive_s__to_search_ = "Select_network_drive_s__to_search_";
    public static string Import_Files_From_Attached_Drive_s_ = "Import_Files_From_Attached_Drive_s_";
    public static string Import_Files_From_Network_Drive_s_ = "Import_Files_From_Network_Drive_s_";
    public static string Name = "Name";
    public static string Next = "Next";
    public static string Back = "Back";
    public static string Select_the_locations_you_want_to_search_ = "Select_the_locations_you_want_to_search_";
    public static string Import_Files_From_this_Computer = "Import_Files_From_this_Computer";
    public static string Add_File = "Add_File";
    public static string Remove = "Remove";
    public static string Select_mail_files_to_add_to_indexing_project = "Select_mail_files_to_add_to_indexing_project";
    public static string Import_Selected_Files = "Import_Selected_Files";
    public static string _0__emails_indexed = "_0__emails_indexed";
    public static string Unable_to_load_projects_file__File_may_be_corrupted_ = "Unable_to_load_projects_file__File_may_be_corrupted_";
    public static string To_add_a_message_file_to_the_project = "To_add_a_message_file_to_the_project";
    public static string To_add_a_message_file_to_the_project_return = "To_add_a_message_file_to_the_project_return";
    public static string Do_you_want_to_add_the_parent_directory = "Do_you_want_to_add_the_parent_directory";
    public static string Adding_individual_messages = "Adding_individual_messages";
    public static string Project_name_can_contain_letters__digit = "Project_name_can_contain_letters__digit";
    /// <summary>
    /// The 256 in this key's name is only part of the text. No length check in the code shown here
    /// reads it.
    /// </summary>
    public static string Project_name_length_is_limitted_to_256_chars = "Project_name_length_is_limitted_to_256_chars";
    /// <summary>
    /// Both this field and Attachment_Name start with the same value. Changing one does not change
    /// the other, because they are separate static fields.
    /// </summary>
    public static string AttachmentFileName = "AttachmentFileName";
    /// <summary>
    /// Besides serving as the search-field label, this value is the ErrorReport FieldName for the
    /// subject column. It therefore has to keep naming the wrapper's Subject property.
    /// </summary>
    public static string Subject = "Subject";
    public static string Body = "Body";
    public static string Sender = "Sender";
    public static string Recipients = "Recipients";
    public static string CCRecipients = "CCRecipients";
    public static string BCCRecipients = "BCCRecipients";
    public static string DeliveryTime = "DeliveryTime";
    public static string SubmitTime = "SubmitTime";
    public static string AttachmentContent = "AttachmentContent";
    public static string Search = "Search";
    public static string AND = "AND";
    public static string OR = "OR";
    public static string AND_NOT = "AND_NOT";
    public static string Expression_contains_an_empty_group_ = "Expression_contains_an_empty_group_";
    public static string Empty_value_for_the__0__is_not_valid_ = "Empty_value_for_the__0__is_not_valid_";
    public static string _0__is_not_recognized_as_valid_date___time_string_ = "_0__is_not_recognized_as_valid_date___time_string_";
    public static string Indexing = "Indexing";
    public static string Removing_from_index___0__remaining_ = "Removing_from_index___0__remaining_";
    public static string Specified_folder_location_does_not_exist_ = "Specified_folder_location_does_not_exist_";
    public static string Display_as_string = "Display_as_string";
    public static string Add_Clause = "Add_Clause";
    public static string Add_Group = "Add_Group";
    public static string Find = "Find";
    public static string Save = "Save";
    public static string Save_As_New = "Save_As_New";
    public static string Delete = "Delete";
    public static string Advanced_Search = "Advanced_Search";
    public static string Mail_item_indexing_error_ = "Mail_item_indexing_error_";
    public static string Errors = "Errors";
    public static string Conversion_of__0__to_text_failed_ = "Conversion_of__0__to_text_failed_";
    public static string Error_converting_attachment_to_text_ = "Error_converting_attachment_to_text_";
    /// <summary>
    /// ErrorReport copies this value, together with Subject, Message_ID, Attachment_Name, File,
    /// Project and Error_Report, into its column captions and title. It does so on construction and
    /// again on every localizer update.
    /// </summary>
    public static string Error_Message = "Error_Message";
    public static string Message_ID = "Message_ID";
    /// <summary>
    /// This is the caption for the attachment column in ErrorReport. Only the caption comes from
    /// here: that column binds through nameof(IndexingErrorDisplayWrapper.AttachmentName), so
    /// changing this text never breaks the binding.
    /// </summary>
    public static string Attachment_Name = "AttachmentFileName";
    /// <summary>
    /// Used both in the designer and in the update handler as the ErrorReport window title.
    /// </summary>
    public static string Error_Report = "Error_Report";
    public static string Mail_database_closing_error = "Mail_database_closing_error";
    public static string Mail_file_processing_error = "Mail_file_processing_error";
    public static string Mail_item_indexing_error = "Mail_item_indexing_error";
    public static string Outlook_folder_ = "Outlook_folder_";
    public static string Network_Drive = "Network_Drive";
    public static string Sort_A_Z = "Sort_A_Z";
    public static string Include_subfolders = "Include_subfolders";
    public static string Rename = "Rename";
    public static string Open_location = "Open_location";
  }
}
