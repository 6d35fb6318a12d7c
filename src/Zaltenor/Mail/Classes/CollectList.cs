/*
 * Zaltenor.Mail.Classes: mail links merged per file. A CollectPath is one file (or container path)
 * with the entries to read from it; without entries the whole file or folder is read.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Zaltenor.Mail.Classes
{
    public class CollectPath
    {
        private readonly List<string> _entries = new List<string>();

        public CollectPath(string path)
        {
            Path = path;
            LoadAll = true;
        }

        public string Path { get; private set; }

        /// <summary>The entries to read; null when the whole path is read.</summary>
        public string[] Entries
        {
            get { return LoadAll ? null : _entries.ToArray(); }
        }

        /// <summary>True while no single entry was asked for.</summary>
        public bool LoadAll { get; private set; }

        internal void AddEntry(string entryId)
        {
            LoadAll = false;
            if (!_entries.Contains(entryId))
                _entries.Add(entryId);
        }
    }

    public class CollectList : IEnumerable<CollectPath>
    {
        private readonly List<CollectPath> _paths = new List<CollectPath>();
        private readonly Dictionary<string, CollectPath> _byPath = new Dictionary<string, CollectPath>(StringComparer.OrdinalIgnoreCase);

        /// <summary>A link with an entry adds that entry to its file; a link without one reads the whole file.</summary>
        public void Add(MailLink link)
        {
            Add(link.SourcePath, link.EntryId);
        }

        /// <summary>"file::folder|entry" adds entry to "file::folder"; a path without '|' reads the whole path.</summary>
        public void Add(string path)
        {
            int pipe = path.IndexOf('|');
            if (pipe > 0 && path.IndexOf("::", StringComparison.Ordinal) > 0)
                Add(path.Substring(0, pipe), path.Substring(pipe + 1));
            else
                Add(path, null);
        }

        private void Add(string path, string entryId)
        {
            CollectPath cp;
            if (!_byPath.TryGetValue(path, out cp))
            {
                cp = new CollectPath(path);
                _byPath.Add(path, cp);
                _paths.Add(cp);
            }
            if (!string.IsNullOrEmpty(entryId))
                cp.AddEntry(entryId);
        }

        public int Count { get { return _paths.Count; } }

        public IEnumerator<CollectPath> GetEnumerator() { return _paths.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
