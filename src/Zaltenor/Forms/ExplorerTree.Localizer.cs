/*
 * Folder tree menu texts. The file-exists message's {0} placeholder expects a file name, passed
 * through string.Format.
 */
using System.Windows.Forms;

namespace Zaltenor.Forms
{
	public static partial class Localizer
	{
		public static string CtrlFolderTree_RefreshTree = @"Refresh";
		public static string CtrlFolderTree_EnumerateFolderMessagesRecursive = @"Read all folders";
		public static string CtrlFolderTree_OpenInExplorer = @"Open in explorer";
		public static string CtrlFolderTree_FolderProperties = @"Properties";
		public static string CtrlFolderTree_FileAlreadyExists = @"File ""{0}"" already exists. Do you want to replace it?";
	}
}
