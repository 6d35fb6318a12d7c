using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using MailDex.Lib.PST.Messaging;
using MailDex.Lib.Readers;

namespace MailViewer.Tests.Reading
{
    /// <summary>
    /// Builds a reader behind the library's licence check: the object is made without its
    /// constructor, then set up as the constructors do after the check (field initialisers of the
    /// one-message readers, the input stream, the file path, the root folder).
    /// </summary>
    internal static class ReaderSetup
    {
        private const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly Assembly Library = typeof(ReaderFactory).Assembly;

        internal static string S(int slot)
        {
            return (string)Library.GetType("App.Resources.StringTable", true).GetMethod("CachedString" + slot, All).Invoke(null, null);
        }

        internal static IReader Open(string readerTypeName, string path)
        {
            var type = Library.GetType("MailDex.Formats." + readerTypeName, true);
            var reader = (BaseReader)FormatterServices.GetUninitializedObject(type);

            // EmlReader's field initialiser (it runs before the base constructors).
            var messageFolder = type.GetField("messageFolder", All) ?? type.BaseType.GetField("messageFolder", All);
            if (messageFolder != null)
            {
                var folder = new Folder { Name = S(475), Path = S(462), ItemsCount = 1 };
                typeof(MessagingObject).GetProperty("EntryID").SetValue(folder, S(476));
                messageFolder.SetValue(reader, folder);
            }

            // BaseReader: what follows the licence check.
            typeof(BaseReader).GetProperty("InputStream", All).SetValue(reader, new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read));
            reader.FilePath = path;

            // The reader's own constructor body.
            for (var t = type; t != typeof(BaseReader); t = t.BaseType)
            {
                var init = t.GetMethod("InitializeRootFolder", All | BindingFlags.DeclaredOnly) ?? t.GetMethod("PopulateFolders", All | BindingFlags.DeclaredOnly);
                if (init != null)
                {
                    init.Invoke(reader, null);
                }
            }

            return reader;
        }
    }
}
