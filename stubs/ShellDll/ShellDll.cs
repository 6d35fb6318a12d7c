/*
 * Stand-in for ShellDll (the Windows shell-namespace browser library, outside code that can't be
 * had): the same members, browsing the file system. The desktop item lists the folders of the
 * desktop directory, the user's home folder and the drive roots; every other item lists its
 * subfolders (hidden ones left out). Icons are placeholders.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace ShellDll
{
    public class ShellBrowser
    {
        public ShellBrowser()
        {
            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            if (string.IsNullOrEmpty(desktop) || !Directory.Exists(desktop))
                desktop = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            DesktopItem = new ShellItem(this, desktop, "Desktop", true);
        }

        public ShellItem DesktopItem { get; private set; }
    }

    public class ShellItem
    {
        private readonly bool _isDesktop;
        private List<ShellItem> _subFolders;

        internal ShellItem(ShellBrowser browser, string path, string text, bool isDesktop)
        {
            Browser = browser;
            Path = path;
            Text = text;
            _isDesktop = isDesktop;
            ImageIndex = isDesktop ? ShellImageList.DesktopIndex : ShellImageList.FolderIndex;
            SelectedImageIndex = isDesktop ? ShellImageList.DesktopIndex : ShellImageList.OpenFolderIndex;
        }

        public ShellBrowser Browser { get; private set; }
        public string Path { get; private set; }
        public string Text { get; private set; }
        /// <summary>
        /// Both are always true here, whereas the shell namespace also holds virtual items for
        /// which the library reports false.
        /// </summary>
        public bool IsFolder { get { return true; } }
        public bool IsFileSystem { get { return true; } }
        public int ImageIndex { get; private set; }
        public int SelectedImageIndex { get; private set; }

        /// <summary>The subfolders, read on first use and kept until Update or Clear.</summary>
        public IEnumerable<ShellItem> SubFolders
        {
            get
            {
                if (_subFolders == null)
                    _subFolders = ReadSubFolders();
                return _subFolders;
            }
        }

        /// <summary>Reads the subfolders (files are not listed by this browser).</summary>
        public void Expand(bool expandFiles, bool expandFolders, IntPtr windowHandle)
        {
            if (expandFolders && _subFolders == null)
                _subFolders = ReadSubFolders();
        }

        /// <summary>Forgets the read subfolders, so the next read sees the current ones.</summary>
        public void Update(bool updateFiles, bool updateFolders)
        {
            if (updateFolders)
                _subFolders = null;
        }

        public void Clear(bool clearFiles, bool clearFolders)
        {
            if (clearFolders)
                _subFolders = null;
        }

        /// <summary>The file-system path of the item.</summary>
        public static string GetRealPath(ShellItem item)
        {
            return item.Path;
        }

        private List<ShellItem> ReadSubFolders()
        {
            var list = new List<ShellItem>();
            AddFolders(list, Path);
            if (_isDesktop)
            {
                string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                if (!string.IsNullOrEmpty(home) && Directory.Exists(home) && !SamePath(home, Path))
                    list.Add(new ShellItem(Browser, home, System.IO.Path.GetFileName(home.TrimEnd(System.IO.Path.DirectorySeparatorChar)), false));
                foreach (string drive in Directory.GetLogicalDrives())
                    list.Add(new ShellItem(Browser, drive, drive, false) { ImageIndex = ShellImageList.DriveIndex, SelectedImageIndex = ShellImageList.DriveIndex });
            }
            return list;
        }

        private void AddFolders(List<ShellItem> list, string path)
        {
            try
            {
                var dirs = new DirectoryInfo(path).GetDirectories();
                Array.Sort(dirs, (a, b) => string.Compare(a.Name, b.Name, StringComparison.CurrentCultureIgnoreCase));
                foreach (DirectoryInfo d in dirs)
                    if ((d.Attributes & (FileAttributes.Hidden | FileAttributes.System)) == 0 && !d.Name.StartsWith("."))
                        list.Add(new ShellItem(Browser, d.FullName, d.Name, false));
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is System.Security.SecurityException)
            {
            }
        }

        private static bool SamePath(string a, string b)
        {
            return string.Equals(System.IO.Path.GetFullPath(a).TrimEnd(System.IO.Path.DirectorySeparatorChar),
                System.IO.Path.GetFullPath(b).TrimEnd(System.IO.Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            var other = obj as ShellItem;
            return other != null && other._isDesktop == _isDesktop && string.Equals(other.Path, Path, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return (Path ?? string.Empty).ToUpperInvariant().GetHashCode();
        }

        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>The icons of the items by image index (placeholders).</summary>
    public static class ShellImageList
    {
        internal const int FolderIndex = 0;
        internal const int OpenFolderIndex = 1;
        internal const int DriveIndex = 2;
        internal const int DesktopIndex = 3;

        /// <summary>
        /// The index and size are ignored and the same stock icon comes back for every item,
        /// whereas the library takes the icon at that index from the system image list in the size
        /// asked for.
        /// </summary>
        public static Icon GetIcon(int index, bool small)
        {
            return SystemIcons.Application;
        }
    }
}
