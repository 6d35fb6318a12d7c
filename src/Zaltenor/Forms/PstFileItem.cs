/*
 * Tree node for a PST file path: it always reports itself as a browsable folder, is named by the
 * path's file name, and Refresh does nothing.
 */
using System.IO;

namespace Zaltenor.Forms {
	public class PstFileItem:IFolderTreeNodeItem, ITreeDataItem {
		private string _path;
		private string _name;
		public PstFileItem(string path) {
			_path = path;
			_name = System.IO.Path.GetFileName(path);
		}

		public string Path { get { return _path; } }
		public bool IsFolder { get { return true; } }
		public bool IsBrowsable { get { return true; } }
		public string Name { get { return _name; } }
		public void Refresh() {}
	}
}
