using Microsoft.Win32;

namespace Zaltenor.MV.Actions
{
    /// <summary>What ActionProcessAttachment does with an attachment.</summary>
    public enum OpenAttachmentType
    {
        Open,
        OpenWith,
        Save,
        SaveAs,
        SaveAll
    }

    /// <summary>What the reply helper is asked to do.</summary>
    public enum ActionType
    {
        Reply,
        EditAndForward
    }

    /// <summary>
    /// The desktop mail client that handles mailto; the reply helper also takes MAPI and MailTo,
    /// the ways it sends by itself.
    /// </summary>
    public enum DefaultMailClient
    {
        OL,
        Thunderbird,
        WindowsMail,
        Other,
        MAPI,
        MailTo
    }

    /// <summary>An Office program whose install path is looked up.</summary>
    public enum OfficeComponent
    {
        Outlook
    }

    /// <summary>
    /// Finds the executable of an installed Office program through its "App Paths" registration.
    /// </summary>
    public class OfficeComponentsVersion
    {
        private const string AppPathsKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\";

        /// <summary>The program's path, or an empty string when it is not registered.</summary>
        public string GetComponentPath(OfficeComponent component)
        {
            string exe = component == OfficeComponent.Outlook ? "OUTLOOK.EXE" : component.ToString().ToUpperInvariant() + ".EXE";
            foreach (RegistryView view in new[] { RegistryView.Registry64, RegistryView.Registry32 })
            {
                using (RegistryKey root = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
                using (RegistryKey key = root.OpenSubKey(AppPathsKey + exe, false))
                {
                    string path = key?.GetValue(string.Empty) as string;
                    if (!string.IsNullOrEmpty(path))
                    {
                        return path;
                    }
                }
            }
            return string.Empty;
        }
    }
}
