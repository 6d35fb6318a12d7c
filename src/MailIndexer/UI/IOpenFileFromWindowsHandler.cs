/*
 * Contract for handling the file paths the operating system passes when files are opened.
 */
using System;
using System.Collections.Generic;

namespace MailIndexer.UI
{
	public interface IOpenFileFromWindowsHandler
	{

		
		void HadleOpeningFilesFromWindows(ICollection<String> paths);
	}
}
