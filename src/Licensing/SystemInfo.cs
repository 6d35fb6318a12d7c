using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;

namespace Licensing
{
    /// <summary>
    /// What the licence validator reads about this machine: its names, user, system, a
    /// fingerprint, module versions, and the folder of the licence library's add-ins.
    /// </summary>
    internal static class SystemInfo
    {
        /// <summary>A key or name without its white space.</summary>
        internal static string NormalizeName(string value)
        {
            if (value == null)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                if (!char.IsWhiteSpace(c))
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        /// <summary>Whether all bits of flag are set in status.</summary>
        internal static bool HasFlags(int status, int flag)
        {
            return (status & flag) == flag;
        }

        /// <summary>The file version of a module, or null when it has none.</summary>
        internal static Version GetModuleVersion(string fileName)
        {
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(fileName);
            if (string.IsNullOrEmpty(info.FileVersion))
            {
                return null;
            }
            return new Version(info.FileMajorPart, info.FileMinorPart, info.FileBuildPart, info.FilePrivatePart);
        }

        /// <summary>The computer's network name.</summary>
        internal static string GetHostInfo()
        {
            try
            {
                return Dns.GetHostName();
            }
            catch (System.Net.Sockets.SocketException)
            {
                return Environment.MachineName;
            }
        }

        /// <summary>
        /// An identifier of this machine and user: the FNV-1a hash of machine name, user, system
        /// and processor count, in hexadecimal.
        /// </summary>
        internal static string GetFingerprint()
        {
            string source = string.Join("|", Environment.MachineName, Environment.UserName, GetOsVersion(), Environment.ProcessorCount.ToString(CultureInfo.InvariantCulture));
            return Fnv1aHasher.ComputeHash(source.ToUpperInvariant()).ToString("X8", CultureInfo.InvariantCulture);
        }

        /// <summary>The user account, as DOMAIN\user.</summary>
        internal static string GetUserAccount()
        {
            return Environment.UserDomainName + "\\" + Environment.UserName;
        }

        internal static string GetMachineName()
        {
            return Environment.MachineName;
        }

        internal static string GetOsVersion()
        {
            return Environment.OSVersion.VersionString;
        }

        /// <summary>The process's bitness and the runtime version.</summary>
        internal static string GetEnvironmentSetting()
        {
            return (Environment.Is64BitProcess ? "x64" : "x86") + " " + Environment.Version;
        }

        /// <summary>The folder beside the program that holds the licence library's add-ins.</summary>
        internal static string GetAddinFolder()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Addins");
        }
    }

    /// <summary>
    /// The texts of the licence validator's messages and exceptions. None is in the first commit and
    /// no table holds them: each holds its own name, with the placeholders its callers format.
    /// </summary>
    internal static class SystemInfoLabels
    {
        internal static string FirstLabel = "FirstLabel {0}";
        internal static string SecondLabel = "SecondLabel {0}";
        internal static string ThirdLabel = "ThirdLabel {0}";
        internal static string FourthLabel = "FourthLabel";
        internal static string FifthLabel = "FifthLabel";
        internal static string SixthLabel = "SixthLabel";
        internal static string SeventhLabel = "SeventhLabel {0} {1}";
        internal static string EighthLabel = "EighthLabel {0}";
        internal static string NinthLabel = "NinthLabel {0}";
        internal static string TenthLabel = "TenthLabel ";
        internal static string EleventhLabel = "EleventhLabel";
        internal static string TwelfthLabel = "TwelfthLabel {0}";
        internal static string ThirteenthLabel = "ThirteenthLabel";
        internal static string FourteenthLabel = "FourteenthLabel {0}";
        internal static string FifteenthLabel = "FifteenthLabel";
    }

    /// <summary>
    /// Cleans a value read from the licence store: trimmed, empty for null.
    /// </summary>
    internal static class ValueProcessor
    {
        internal static string Process(string value)
        {
            return value == null ? string.Empty : value.Trim();
        }
    }

    /// <summary>
    /// The licence activations kept in an XML file: loaded when created, written back when disposed.
    /// </summary>
    internal sealed class XmlPersistenceLicenseActivations : IDisposable
    {
        private readonly string path;

        internal XmlPersistenceLicenseActivations(string path)
        {
            this.path = path;
            SharedData = File.Exists(path)
                ? ActivationRecordCollection.Deserialize(File.ReadAllText(path, Encoding.UTF8))
                : new ActivationRecordCollection();
        }

        internal ActivationRecordCollection SharedData { get; private set; }

        public void Dispose()
        {
            File.WriteAllText(path, SharedData.ToXml(), Encoding.UTF8);
        }
    }
}
