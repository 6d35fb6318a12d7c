/*
 * Receives file paths that Windows asks the program to open.
 */
using System.Collections.Generic;

namespace Zaltenor.Forms
{
	public interface IOpenFileFromWindowsHandler
	{
		void HadleOpeningFilesFromWindows(ICollection<string> paths);
	}
}
