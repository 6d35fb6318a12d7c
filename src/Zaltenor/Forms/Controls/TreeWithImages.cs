/*
 * Fills a DevExpress tree with shell icons and mailbox archive content. System image list icons
 * are copied once into the control's image collection, and a table maps system indices to local
 * ones. When the flag given to the constructor is set, preparing a node adds child nodes in two
 * stages. An archive file node, or a plain file or virtual folder holding archives, gets one node
 * per archive. An archive or archive-folder node gets its subfolders, read through
 * MailReaderManager. PstFolderItem is the node item for one folder inside an archive, identified
 * by file path plus inner folder path.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

using Zaltenor.Mail;
using DevExpress.XtraTreeList.Nodes;

using MailDex.Lib;
using MailDex.Lib.Util;

using Path = System.IO.Path;


namespace Zaltenor.Forms.Controls
{
	public class TreeWithImages : BaseControl
	{
		protected TreeControl treeControl;
		private bool _openPSTWithExplorerTree;
		public DevExpress.Utils.ImageCollection _images;
		/// <summary>
		/// Local image indices stay -1 until AddPSTOSTImages adds the archive icons.
		/// </summary>
		private int _pstImageIndex = -1;
		private int _ostImageIndex = -1;
		private int _mboxImageIndex = -1;
		/// <summary>
		/// Maps a system image list index to its position in _images, so each icon is extracted
		/// once.
		/// </summary>
		private Dictionary<int, int> _imageTable = new Dictionary<int, int>();

		public TreeWithImages(bool openPSTWithExplorerTree)
		{
			_openPSTWithExplorerTree = openPSTWithExplorerTree;
		}

		#region Assign icon operations
		/// <summary>
		/// Assign extracted icon for the node.
		/// </summary>
		/// <param name="node">Node to be assigned with an icon.</param>
		public void _AssignIcon(TreeListNode node)
		{
			try
			{
				var item = TreeControl.GetNodeItem(node);		

				// The check is for the exact type, so subclasses of NodeItem get no shell icons
				// here.
				if (item.GetType() == typeof(NodeItem))
				{
					var shellItem = item as NodeItem;

					int iconIndex = shellItem.ShellItem.ImageIndex;
					if (iconIndex >= 0)
					{
						node.ImageIndex = _GetImageLazy(iconIndex);
					}

					// assign "selected" image
					int selIconIndex = shellItem.ShellItem.SelectedImageIndex;
					if (selIconIndex >= 0)
					{
						node.SelectImageIndex = _GetImageLazy(selIconIndex);
					}

					// Setting -1 shows no state image.
					node.StateImageIndex = -1;
				}
			}
			catch (Exception ex)
			{
				Toys.Tracer.TraceException(ex, false);
			}
		}

		/// <summary>
		/// Example: system index 42 with 5 images already present adds the icon at 5, records 42
		/// -&gt; 5 and returns 5. Later calls return 5 without extracting again. A null icon
		/// returns -1 and caches nothing, so the next call tries again.
		/// </summary>
		private int _GetImageLazy(int index)
		{
			int ret = -1;

			if (!_imageTable.ContainsKey(index))
			{
				int newIndex = _images.Images.Count;

				var sys_icon = ShellDll.ShellImageList.GetIcon(index, true);
				if (sys_icon != null)
				{
					_images.AddImage(sys_icon.ToBitmap());
					_imageTable[index] = newIndex;

					ret = newIndex;
				}
			}
			else
			{
				ret = _imageTable[index];
			}

			return ret;
		}

		#endregion

		#region PST/OST file content
		/// <summary>
		/// Determines file extension and node folders with proper icon (for PST/*.OST file or for item of PST/OST file). 
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event arguments.</param>
		protected void FolderTree_PrepareExtraNodes(object sender, PrepareExtraNodesArgs e)
		{
			// With the flag off, no archive content is added to the tree.
			if (!_openPSTWithExplorerTree)
				return;

			var item = TreeControl.GetNodeItem(e.Node) as IFolderTreeNodeItem;
			var ctrl = treeControl;

			// Exact-type dispatch. An archive node gets its top-level folders and a folder node
			// its subfolders. Any other node is checked for archive files to list as children.
			if (item.GetType() == typeof(PstFileItem))
			{
				this.AddPSTFoldersToTree(e.Node, item as PstFileItem, ctrl);
			}
			else if (item.GetType() == typeof(PstFolderItem))
			{
				this.AddPSTSubfoldersToTree(e.Node, item as PstFolderItem, ctrl);
			}
			else
			{
				AddPSTFileToTree(e.Node, item, ctrl);
			}
		}

		public void AddPSTFoldersToTree(TreeListNode parent, PstFileItem pst, TreeControl ctrl)
		{
			AddPSTOSTImages();

			// "\\" is the archive's root folder path. The archive icons are added first so the
			// folder nodes get valid indices.
			Impl_AddSubfoldersToTree(parent, pst.Path, "\\", ctrl, null);
		}

		public void AddPSTSubfoldersToTree(TreeListNode parent, PstFolderItem pst, TreeControl ctrl)
		{
			// This does not add the archive icons. It relies on the file stage having set them
			// earlier, since a folder node only exists under a file node.
			Impl_AddSubfoldersToTree(parent, pst.FilePath, pst.FolderPath, ctrl, null);
		}

		private void Impl_AddSubfoldersToTree(TreeListNode parent, string pstFullPath, string pstPath, TreeControl ctrl, global::MailDex.Lib.Readers.IReader reader)
		{
			try
			{
				// Example: "C:\mail\Inbox.ost" gives "OST". Any extension not matching OST or MBOX
				// uses the PST icon.
				string ext = Path.GetExtension(pstFullPath).TrimStart(new char[] { '.' }).ToUpper();
				int image = _pstImageIndex;

				if (Mail.Helper.OstExtension == ext)
				{
					image = _ostImageIndex;
				}
				else if (Mail.Helper.MboxExtension == ext)
				{
					image = _mboxImageIndex;
				}

				// A null folder or null SubFolders adds no nodes.
				var folder = MailReaderManager.Instance.GetFolder(pstFullPath, pstPath);

				var subFolders = folder?.SubFolders;
				if (subFolders != null)
				{

					foreach (global::MailDex.Lib.PST.Messaging.Folder subFolder in subFolders)
					{
						TreeListNode childNode = null;
						string psPathName = pstPath;
						// The child's folder path is the parent path with this subfolder's name
						// appended. PstFolderItem stores it to open the folder later.
						psPathName = Toys.MailContainerPath.CombinePath(psPathName, subFolder.Name);

						// reusing of the existing node
						foreach (TreeListNode n in parent.Nodes)
						{
							var item = TreeControl.GetNodeItem(n) as PstFolderItem;

							if (item.Name == subFolder.Name)
							{
								childNode = n;
								break;
							}
						}

						// appending new node
						if (childNode == null)
						{
							var pstItem = new PstFolderItem(pstFullPath, psPathName);
							childNode = ctrl.AppendTreeNode(parent, pstItem, image, image);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Errors are traced with both paths and swallowed. Nodes added before the failure
				// stay in the tree.
				Toys.Tracer.TraceException(ex, "ExplorerTree.Impl_AddSubfoldersToTree. pstFullPath=" + pstFullPath + ", pstPath=" + pstPath, false);
			}
		}

		/// <summary>
		/// Returning null means non-file items have no archive children. Subclasses override this
		/// to list the container files in a virtual folder.
		/// </summary>
		protected virtual string[] GetContainerFiles(IFolderTreeNodeItem item)
		{
			// can't provide pst's content by default
			return null;
		}

		public void AddPSTFileToTree(TreeListNode parent, IFolderTreeNodeItem item, TreeControl ctrl)
		{
			string[] pstFiles = null;

			// item path can be the file path moified by settings at ShellTabs.Init: e.g. pst or ost
			if (System.IO.File.Exists(item.Path) && (System.IO.File.GetAttributes(item.Path) & System.IO.FileAttributes.Directory) != System.IO.FileAttributes.Directory)
			{
				var pathList = new List<string>();
				pathList.Add(item.Path);
				pstFiles = pathList.ToArray();
			}
			else // virtual folder path
			{
				pstFiles = GetContainerFiles(item);
			}


			if ((pstFiles != null) && (pstFiles.Length > 0))
			{
				this.AddPSTOSTImages();

				foreach (string pstFile in pstFiles)
				{
					// Paths that are not mail containers are skipped, so mixed file lists add only
					// archives.
					if (Mail.Helper.IsMailContainer(pstFile))
					{
						var pstItem = new PstFileItem(pstFile);

						// PST, MBOX, OST
						string ext = System.IO.Path.GetExtension(pstFile).TrimStart(new char[] { '.' }).ToUpper();
						if (Helper.MboxExtension == ext)
						{
							ctrl.AppendTreeNode(parent, pstItem, _mboxImageIndex, _mboxImageIndex);
						}
						else if (Helper.OstExtension == ext)
						{
							ctrl.AppendTreeNode(parent, pstItem, _ostImageIndex, _ostImageIndex);
						}
						else
						{
							ctrl.AppendTreeNode(parent, pstItem, _pstImageIndex, _pstImageIndex);
						}
					}
				}
			}
		}

		/// <summary>
		/// Each icon is added once; a non-negative index means it is already present. An index is
		/// the collection count before its add, e.g. with 7 images PST gets 7, OST 8 and MBOX 9.
		/// </summary>
		public void AddPSTOSTImages()
		{
			if (_pstImageIndex < 0)
			{
				// pst image
				var pstImage = Properties.Resources.PST16x16;

				_pstImageIndex = _images.Images.Count;
				_images.Images.Add(pstImage);
			}

			if (_ostImageIndex < 0)
			{
				// ost image
				var ostImage = Properties.Resources.OST16x16;

				_ostImageIndex = _images.Images.Count;
				_images.Images.Add(ostImage);
			}

			if (_mboxImageIndex < 0)
			{
				// mbox image
				var mboxImage = Properties.Resources.MBOX16x16;

				_mboxImageIndex = _images.Images.Count;
				_images.Images.Add(mboxImage);
			}
		}
		#endregion
	}

	public class PstFolderItem : IFolderTreeNodeItem
	{
		private readonly string _path;
		private readonly string _folder;
		private readonly string _name;

		public PstFolderItem(string file_path, string folder_path)
		{
			_path = file_path;
			_folder = folder_path;
			_name = Zaltenor.Toys.MailContainerPath.GetLastFolder(folder_path);
			// Example: a last folder "A%2FB" is shown as "A/B".
			_name = DeEscapeDir(_name);
		}

		/// <summary>
		/// "%25" is replaced last. So "%252F" becomes the literal text "%2F" and is not turned into
		/// "/". Each check looks at the original text, while each replacement applies to the text
		/// built so far.
		/// </summary>
		private string DeEscapeDir(string dir)
		{
			var ret = dir;

			if (!String.IsNullOrEmpty(dir))
			{
				if (dir.Contains("%2F"))
				{
					ret = ret.Replace("%2F", "/");
				}
				if (dir.Contains("%5C"))
				{
					ret = ret.Replace("%5C", @"\");
				}
				if (dir.Contains("%7C"))
				{
					ret = ret.Replace("%7C", "|");
				}
				if (dir.Contains("%25"))
				{
					ret = ret.Replace("%25", "%");
				}
			}

			return ret;
		}

		public string FilePath
		{
			get { return _path; }
		}

		public string FolderPath
		{
			get { return _folder; }
		}

		#region IFolderTreeNodeItem Members

		/// <summary>
		/// Joins the archive file path and the inner folder path into one string, which is this
		/// node's identity for the tree.
		/// </summary>
		public string Path
		{
			get
			{
				return Toys.MailContainerPath.MakeString(_path, _folder);
			}
		}


		public bool IsFolder
		{
			get { return true; }
		}

		public bool IsBrowsable
		{
			get { return true; }
		}

		public string Name
		{
			get { return _name; }
		}

		public void Refresh()
		{
		}
		#endregion
	}
}
