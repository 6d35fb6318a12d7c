/*
 * Zaltenor.Toys file associations: which program opens a file type or protocol (AssociationQuery),
 * read and set (FileAssociation.AssociationManager) in the user's registry classes (HKCU\Software\Classes\<.ext> -> ProgID -> shell\open\command).
 */
using System;
using Microsoft.Win32;

namespace Zaltenor.Toys
{
    using Zaltenor.Toys.FileAssociation;

    /// <summary>
    /// The values are single bits (1, 2 and 0x40), so callers can combine them with |; Default is
    /// zero, the empty set.
    /// </summary>
    [Flags]
    public enum AssociationFlags
    {
        Default = 0,
        Init_NoRemapCLSID = 0x1,
        Init_ByExeName = 0x2,
        Verify = 0x40,
    }

    /// <summary>
    /// Selects what Query returns. Command gives the whole open command and Executable gives only
    /// the program path taken from it. FriendlyDocName and FriendlyAppName both reach the default
    /// branch, so they return the same text.
    /// </summary>
    public enum AssociationString
    {
        Command = 1,
        Executable = 2,
        FriendlyDocName = 3,
        FriendlyAppName = 4,
    }

    public interface IAssociationQuery
    {
        /// <summary>The asked string of the handler of an extension or a protocol; null when none.</summary>
        string Query(string association, AssociationFlags flags, AssociationString what);
    }

    /// <summary>
    /// Reads the same registry classes as AssociationManager, through its internal static helpers.
    /// </summary>
    public class AssociationQuery : IAssociationQuery
    {
        public string Query(string association, AssociationFlags flags, AssociationString what)
        {
            // An association that starts with "." is an extension, so it is first mapped to its
            // ProgID: ".txt" reads the default value of Software\Classes\.txt. Anything else, such
            // as "mailto", is used as the class key itself.
            string progId = association.StartsWith(".") ? AssociationManager.ReadProgId(association) : association;
            if (string.IsNullOrEmpty(progId))
                return null;
            // The open command is the default value of <progId>\shell\open\command. It is null
            // when neither the user's classes nor the machine's classes hold it.
            string command = AssociationManager.ReadClassValue(progId + @"\shell\open\command", null);
            switch (what)
            {
                case AssociationString.Command:
                    return command;
                case AssociationString.Executable:
                    // ExecutableOf returns null for a null or empty command, so Query then returns
                    // null.
                    return AssociationManager.ExecutableOf(command);
                default:
                    // Gives the ProgID key's own default value, which is its description text.
                    // When that lookup yields null, it gives the ProgID itself.
                    return AssociationManager.ReadClassValue(progId, null) ?? progId;
            }
        }
    }
}

namespace Zaltenor.Toys.FileAssociation
{
    public class AssociationManager
    {
        /// <summary>
        /// The user's classes live under HKEY_CURRENT_USER. They are written here and are read
        /// before HKEY_CLASSES_ROOT.
        /// </summary>
        private const string ClassesKey = @"Software\Classes\";

        /// <summary>The ProgID that an extension names, from the user's or the machine's classes.</summary>
        public string GetProgIdByExtension(string extension)
        {
            return ReadProgId(extension);
        }

        /// <summary>True when the extension opens with the program at applicationPath.</summary>
        public bool IsAssociated(string applicationPath, string extension)
        {
            string progId = ReadProgId(extension);
            if (string.IsNullOrEmpty(progId))
                return false;
            // The comparison ignores case, so "C:\P\A.EXE" matches "c:\p\a.exe". A relative path,
            // or another spelling of the same file, does not match.
            string exe = ExecutableOf(ReadClassValue(progId + @"\shell\open\command", null));
            return exe != null && string.Equals(exe, applicationPath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Makes the program at applicationPath open files of the extension.</summary>
        public void SetAssociation(string applicationPath, string extension)
        {
            string ext = extension.StartsWith(".") ? extension : "." + extension;
            // The ProgID is the program's file name without its extension, plus the extension with
            // its dot. "C:\p\Viewer.exe" with "eml" gives "Viewer.eml".
            string progId = System.IO.Path.GetFileNameWithoutExtension(applicationPath) + ext;
            // CreateSubKey opens the key when it already exists. Any earlier per-user association
            // of this extension is therefore replaced.
            using (var key = Registry.CurrentUser.CreateSubKey(ClassesKey + ext))
                key.SetValue(string.Empty, progId);
            // Both the program and %1 are quoted, so paths with spaces stay single arguments.
            // ExecutableOf reads the quoted program path back out.
            using (var key = Registry.CurrentUser.CreateSubKey(ClassesKey + progId + @"\shell\open\command"))
                key.SetValue(string.Empty, "\"" + applicationPath + "\" \"%1\"");
        }

        internal static string ReadProgId(string extension)
        {
            string ext = extension.StartsWith(".") ? extension : "." + extension;
            return ReadClassValue(ext, null);
        }

        /// <summary>
        /// A null name reads the key's default value. Only a missing or empty value in the user's
        /// classes falls through to HKEY_CLASSES_ROOT.
        /// </summary>
        internal static string ReadClassValue(string subKey, string name)
        {
            using (var key = Registry.CurrentUser.OpenSubKey(ClassesKey + subKey))
            {
                var value = key?.GetValue(name ?? string.Empty) as string;
                if (!string.IsNullOrEmpty(value))
                    return value;
            }
            // Security, access and I/O failures in the machine lookup become null.
            try
            {
                using (var key = Registry.ClassesRoot.OpenSubKey(subKey))
                    return key?.GetValue(name ?? string.Empty) as string;
            }
            catch (Exception ex) when (ex is System.Security.SecurityException || ex is UnauthorizedAccessException || ex is System.IO.IOException)
            {
                return null;
            }
        }

        /// <summary>"\"C:\p\a.exe\" \"%1\"" gives C:\p\a.exe; an unquoted command gives its first word.</summary>
        internal static string ExecutableOf(string command)
        {
            if (string.IsNullOrEmpty(command))
                return null;
            command = command.Trim();
            if (command.StartsWith("\""))
            {
                // The search starts after the opening quote. "\"C:\p\a b.exe\" \"%1\"" gives
                // C:\p\a b.exe. When there is no closing quote, end is -1, and the quotes are
                // trimmed from the whole command instead.
                int end = command.IndexOf('"', 1);
                return end > 0 ? command.Substring(1, end - 1) : command.Trim('"');
            }
            // An unquoted command is cut at its first space: "C:\p\a.exe %1" gives C:\p\a.exe. A
            // command with no space is returned whole.
            int space = command.IndexOf(' ');
            return space > 0 ? command.Substring(0, space) : command;
        }
    }
}
