/*
 * Stands in for System.Management (WMI) where the indexer's import dialog asks for drives: Mono has
 * no WMI. The types stand in the dialog's namespace, MailIndexer.UI, so its unqualified names bind
 * to them. They answer the dialog's queries (see MailIndexer.UI.WmiStrings) from this machine:
 * disk drives and partitions from /sys/block, logical disks from the mounts in /proc/mounts. A disk
 * that the kernel marks removable reports the interface type "USB".
 * Mounted network file systems are the network drives; their mount point is both the drive and
 * the path that the dialog searches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace MailIndexer.UI
{
    public class ManagementBaseObject : IDisposable
    {
        internal readonly Dictionary<string, object> Properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public object this[string propertyName] => Properties.TryGetValue(propertyName, out var v) ? v : null;

        public void Dispose() { }
    }

    public class ManagementObject : ManagementBaseObject
    {
        internal ManagementObject(params (string name, object value)[] properties)
        {
            foreach (var p in properties)
                Properties[p.name] = p.value;
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> items;

        internal ManagementObjectCollection(IEnumerable<ManagementObject> items) { this.items = items.ToList(); }

        public int Count => items.Count;

        public ManagementObjectEnumerator GetEnumerator() => new ManagementObjectEnumerator(items);

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Dispose() { }

        public class ManagementObjectEnumerator : IEnumerator, IDisposable
        {
            private readonly List<ManagementObject> items;
            private int index = -1;

            internal ManagementObjectEnumerator(List<ManagementObject> items) { this.items = items; }

            public ManagementBaseObject Current => index >= 0 && index < items.Count ? items[index] : null;

            object IEnumerator.Current => Current;

            public bool MoveNext() => ++index < items.Count;

            public void Reset() => index = -1;

            public void Dispose() { }
        }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private static readonly string[] NetworkFileSystems = { "nfs", "nfs4", "cifs", "smbfs", "smb3", "sshfs", "fuse.sshfs", "9p", "afs", "ncpfs", "davfs", "fuse.davfs" };
        private readonly string query;

        public ManagementObjectSearcher(string queryString) { query = queryString; }

        public ManagementObjectSearcher(string scope, string queryString) : this(queryString) { }

        public ManagementObjectCollection Get() => new ManagementObjectCollection(Answer());

        public void Dispose() { }

        private IEnumerable<ManagementObject> Answer()
        {
            var arg = Regex.Match(query, "'([^']*)'").Groups[1].Value;
            if (query.Contains("Win32_DiskDrive") && !query.StartsWith("ASSOCIATORS", StringComparison.OrdinalIgnoreCase))
                return Disks().Select(d => new ManagementObject(("DeviceID", "/dev/" + d), ("InterfaceType", IsRemovable(d) ? "USB" : "SCSI")));
            if (query.Contains("Win32_DiskDriveToDiskPartition"))
                return Partitions(Path.GetFileName(arg)).Select(p => new ManagementObject(("DeviceID", "/dev/" + p)));
            if (query.Contains("Win32_LogicalDiskToPartition"))
                return Mounts().Where(m => m.source == arg).Select(m => new ManagementObject(("DeviceID", m.point), ("Name", m.point)));
            if (query.Contains("DriveType = 4"))
                return Mounts().Where(m => NetworkFileSystems.Contains(m.type)).Select(m => new ManagementObject(("DeviceID", m.point), ("Name", m.point), ("ProviderName", m.point)));
            if (query.Contains("Win32_LogicalDisk"))
                return Mounts().Where(m => m.point == arg).Take(1).Select(m => new ManagementObject(("DeviceID", m.point), ("Name", m.point)));
            return Enumerable.Empty<ManagementObject>();
        }

        private static IEnumerable<string> Disks()
        {
            if (!Directory.Exists("/sys/block"))
                return Enumerable.Empty<string>();
            return Directory.GetFileSystemEntries("/sys/block").Select(Path.GetFileName)
                .Where(n => !n.StartsWith("loop") && !n.StartsWith("ram") && !n.StartsWith("zram"));
        }

        private static bool IsRemovable(string disk)
        {
            var flag = Path.Combine("/sys/block", disk, "removable");
            try
            {
                return File.Exists(flag) && File.ReadAllText(flag).Trim() == "1";
            }
            catch (IOException)
            {
                return false;
            }
        }

        private static IEnumerable<string> Partitions(string disk)
        {
            var dir = Path.Combine("/sys/block", disk);
            if (!Directory.Exists(dir))
                return Enumerable.Empty<string>();
            var parts = Directory.GetFileSystemEntries(dir).Select(Path.GetFileName).Where(n => n.StartsWith(disk) && n != disk).ToList();
            // A disk with a file system of its own and no partition table is its own partition.
            return parts.Count > 0 ? parts : new List<string> { disk };
        }

        private static IEnumerable<(string source, string point, string type)> Mounts()
        {
            if (!File.Exists("/proc/mounts"))
                return Enumerable.Empty<(string, string, string)>();
            return File.ReadAllLines("/proc/mounts").Select(l => l.Split(' ')).Where(f => f.Length >= 3)
                .Select(f => (f[0], Unescape(f[1]), f[2])).ToList();
        }

        private static string Unescape(string field)
        {
            // /proc/mounts writes a space, tab, newline or backslash in a path as an octal escape.
            return Regex.Replace(field, @"\\([0-7]{3})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 8)).ToString());
        }
    }
}
