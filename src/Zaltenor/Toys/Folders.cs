/*
 * Zaltenor.Toys: the program's folders, temporary folders, shell launching and image helpers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace Zaltenor.Toys
{
    public class Folders
    {
        private static string AppName
        {
            get { return (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Name; }
        }

        /// <summary>The user's data folder of the program (created on first use).</summary>
        public static string DataFolder
        {
            get { return Ensure(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AppName)); }
        }

        /// <summary>The data folder shared by all users (created on first use).</summary>
        public static string CommonDataFolder
        {
            get { return Ensure(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), AppName)); }
        }

        /// <summary>The folder of the program's assembly.</summary>
        public static string ApplicationFolder
        {
            get { return Path.GetDirectoryName((Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location); }
        }

        /// <summary>The data folder that an earlier version (productName) kept under appDataRoot.</summary>
        public static string GetAppDataForPreviousVersion(string appDataRoot, bool create, string productName)
        {
            string path = Path.Combine(appDataRoot, productName ?? string.Empty);
            return create ? Ensure(path) : path;
        }

        private static string Ensure(string path)
        {
            try { Directory.CreateDirectory(path); }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
            return path;
        }

        /// <summary>"a.txt" gives "a.txt" when free, else "a (1).txt", "a (2).txt", ...</summary>
        public static string GetUniquePathWithIndex(string path)
        {
            if (!File.Exists(path) && !Directory.Exists(path))
                return path;
            string dir = Path.GetDirectoryName(path);
            string name = Path.GetFileNameWithoutExtension(path);
            string ext = Path.GetExtension(path);
            for (int i = 1; ; i++)
            {
                string candidate = Path.Combine(dir, name + " (" + i + ")" + ext);
                if (!File.Exists(candidate) && !Directory.Exists(candidate))
                    return candidate;
            }
        }

        public static void DirectoryCopy(string sourceDir, string destDir, bool copySubDirs, bool overwrite)
        {
            var dir = new DirectoryInfo(sourceDir);
            Directory.CreateDirectory(destDir);
            foreach (FileInfo file in dir.GetFiles())
                file.CopyTo(Path.Combine(destDir, file.Name), overwrite);
            if (copySubDirs)
                foreach (DirectoryInfo sub in dir.GetDirectories())
                    DirectoryCopy(sub.FullName, Path.Combine(destDir, sub.Name), true, overwrite);
        }

        /// <summary>
        /// Shortens the file name (keeping its extension) so that the whole path plus reserve
        /// characters fits in maxLength.
        /// </summary>
        public string TruncateFileName(string path, int reserve, int maxLength)
        {
            int over = path.Length + reserve - maxLength;
            if (over <= 0)
                return path;
            string dir = Path.GetDirectoryName(path);
            string name = Path.GetFileNameWithoutExtension(path);
            string ext = Path.GetExtension(path);
            name = name.Substring(0, Math.Max(1, name.Length - over));
            return string.IsNullOrEmpty(dir) ? name + ext : Path.Combine(dir, name + ext);
        }

        /// <summary>Shortens the last folder name so that the path plus reserve fits in maxLength.</summary>
        public string TruncateDirName(string path, int reserve, int maxLength)
        {
            string trimmed = path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            int over = trimmed.Length + reserve - maxLength;
            if (over <= 0)
                return path;
            string parent = Path.GetDirectoryName(trimmed);
            string name = Path.GetFileName(trimmed);
            name = name.Substring(0, Math.Max(1, name.Length - over)).TrimEnd(' ', '.');
            return string.IsNullOrEmpty(parent) ? name : Path.Combine(parent, name);
        }

        public string GetParent(string path)
        {
            return Path.GetDirectoryName(path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
        }

        /// <summary>Replaces the characters that a file name may not hold with '_'.</summary>
        public string NormalizePath(string path)
        {
            string dir = Path.GetDirectoryName(path);
            string name = Path.GetFileName(path);
            foreach (char c in Path.GetInvalidFileNameChars())
                name = name.Replace(c, '_');
            foreach (char c in new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' })
                name = name.Replace(c, '_');
            return string.IsNullOrEmpty(dir) ? name : Path.Combine(dir, name);
        }
    }

    /// <summary>Unique temporary folders of this process, removed by CleanUp.</summary>
    public static class TempFolder
    {
        private static readonly List<string> _created = new List<string>();

        public static string Root
        {
            get { return Path.Combine(Path.GetTempPath(), "Zaltenor.tmp", Process.GetCurrentProcess().Id.ToString()); }
        }

        public static string CreateFolder()
        {
            string path = Path.Combine(Root, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            lock (_created) _created.Add(path);
            return path;
        }

        /// <summary>Removes every temporary folder made by this process.</summary>
        public static void CleanUp()
        {
            lock (_created) _created.Clear();
            Delete(Root);
        }

        /// <summary>Removes one temporary folder, or the folder of a temporary file.</summary>
        public static void CleanUp(string path)
        {
            if (string.IsNullOrEmpty(path))
                return;
            if (File.Exists(path))
                path = Path.GetDirectoryName(path);
            if (!path.StartsWith(Root, StringComparison.OrdinalIgnoreCase))
                return;
            lock (_created) _created.Remove(path);
            Delete(path);
        }

        private static void Delete(string path)
        {
            try
            {
                if (Directory.Exists(path))
                    Directory.Delete(path, true);
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
        }
    }

    public static class ShellExecute
    {
        private static readonly string[] _execExtensions =
            { ".exe", ".com", ".bat", ".cmd", ".pif", ".scr", ".vbs", ".vbe", ".js", ".jse", ".wsf", ".wsh", ".msi", ".msp", ".cpl", ".hta", ".jar", ".ps1", ".reg", ".lnk", ".sh" };

        public static bool IsExecFileName(string fileName)
        {
            string ext = Path.GetExtension(fileName ?? string.Empty).ToLowerInvariant();
            return Array.IndexOf(_execExtensions, ext) >= 0;
        }

        /// <summary>Opens a file, folder or address with its associated program.</summary>
        public static void Open(string path)
        {
            Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }

        public static void Open(string program, string arguments)
        {
            Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = true });
        }

        /// <summary>Asks which program opens the file.</summary>
        public static void OpenWith(string path)
        {
            Start(new ProcessStartInfo(path) { UseShellExecute = true, Verb = "openas" });
        }

        /// <summary>Off Windows the file or address goes to xdg-open: Mono's shell execute calls no desktop opener.</summary>
        private static void Start(ProcessStartInfo info)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX)
            {
                info = new ProcessStartInfo("xdg-open", "\"" + info.FileName + "\"") { UseShellExecute = false };
            }
            Process.Start(info);
        }

        /// <summary>Shows the properties of a file or folder.</summary>
        public static void OpenProperties(string path)
        {
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true, Verb = "properties" });
        }
    }

    public static class ImageHelper
    {
        public static Image ConvertIconToImage(Icon icon)
        {
            return icon == null ? null : icon.ToBitmap();
        }

        /// <summary>A copy of the image scaled to width x height; null stays null.</summary>
        public static Image AdaptToSize(Image image, int width, int height)
        {
            if (image == null)
                return null;
            if (image.Width == width && image.Height == height)
                return image;
            return new Bitmap(image, new Size(width, height));
        }
    }
}
