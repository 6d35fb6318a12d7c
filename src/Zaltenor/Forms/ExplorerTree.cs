using System.Windows.Forms;

using Zaltenor.Toys;
using DevExpress.XtraTreeList.Nodes;

using Zaltenor.Forms.Controls;

namespace Zaltenor.Forms
{
	/// <summary>
	/// Node items for the folder tree: a name plus folder and browsable flags, extended with a path
	/// and a refresh.
	/// </summary>
	public interface IFolderTreeNodeItem : ITreeDataItem
	{
		string Path { get; }
		void Refresh();
	}

	#region ITreeNodeItem

	public interface ITreeDataItem
	{
		bool IsFolder { get; }
		bool IsBrowsable { get; }
		string Name { get; }
	}
	#endregion
}
