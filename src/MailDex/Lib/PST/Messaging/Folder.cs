/*
 * A folder of a mail container: its name, its path from the root, its message count and its
 * subfolders. Readers of one-folder formats fill it by hand; the PST reader loads it from the
 * folder's properties (display name, content count, has-subfolders flag).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MailDex.Lib.PST.LTP;
using MailDex.Lib.PST.LTP.Structs;

namespace MailDex.Lib.PST.Messaging
{
    public class Folder : MessagingObject
    {
        private string path;
        private bool hasSubfolders;

        public string Name { get; set; }

        /// <summary>-1 when the reader does not know the count.</summary>
        public int ItemsCount { get; set; }

        public List<Folder> SubFolders { get; private set; }

        /// <summary>
        /// The path set by the reader, or else the parent's path (separators trimmed at its end)
        /// followed by '/' and this folder's name.
        /// </summary>
        public string Path
        {
            get
            {
                if (path == null && GetParentObject() is Folder parent)
                {
                    return (parent.Path ?? string.Empty).TrimEnd('/', '\\') + "/" + Name;
                }
                return path;
            }
            set => path = value;
        }

        public bool HasSubfolders
        {
            get => hasSubfolders || (SubFolders != null && SubFolders.Count > 0);
            internal set => hasSubfolders = value;
        }

        /// <summary>The count of this folder and all below it, or -1 when one of them is unknown.</summary>
        public int TotalItemsCount
        {
            get
            {
                var total = 0;
                foreach (var folder in EnumerateFolders(this))
                {
                    if (folder.ItemsCount < 0)
                    {
                        return -1;
                    }
                    total += folder.ItemsCount;
                }
                return total;
            }
        }

        public void AddSubfolder(Folder folder)
        {
            if (SubFolders == null)
            {
                SubFolders = new List<Folder>();
            }
            SubFolders.Add(folder);
        }

        public void Add(Folder folder)
        {
            AddSubfolder(folder);
        }

        /// <summary>The folder itself, then every folder below it, depth first.</summary>
        public static IEnumerable<Folder> EnumerateFolders(Folder folder)
        {
            if (folder == null)
            {
                yield break;
            }
            yield return folder;
            if (folder.SubFolders != null)
            {
                foreach (var sub in folder.SubFolders.ToList())
                {
                    foreach (var f in EnumerateFolders(sub))
                    {
                        yield return f;
                    }
                }
            }
        }

        public override void LoadProperties(IEnumerable<BaseProperty> props)
        {
            base.LoadProperties(props);
            foreach (var prop in props)
            {
                if (prop.GetPropertyId() == PropertyID.PidTagDisplayName) { Name = prop.GetValue() as string; }
                else if (prop.GetPropertyId() == PropertyID.PidTagContentCount) { ItemsCount = Convert.ToInt32(prop.GetValue()); }
                else if (prop.GetPropertyId() == PropertyID.PidTagSubfolders) { HasSubfolders = Convert.ToBoolean(prop.GetValue()); }
            }
        }
    }
}
