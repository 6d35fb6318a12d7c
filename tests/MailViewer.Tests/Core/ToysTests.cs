/*
 * Tests three toolkit pieces: the localizer that rewrites static string fields from language
 * files, the directory walker, and the list that merges mail links per file. TestTexts is the
 * localizer's target, and its field initialisers are the built-in texts the localizer must
 * restore.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using Zaltenor.Mail;
using Zaltenor.Mail.Classes;
using Zaltenor.Toys;

namespace MailViewer.Tests.Core
{
    /// <summary>
    /// The field names are the keys that the String name attributes in the language file are
    /// matched against.
    /// </summary>
    public static class TestTexts
    {
        public static string Greeting = "Greeting";
        public static string Farewell = "Farewell";
    }

    public class ToysTests : IDisposable
    {
        private readonly MailFiles files = new MailFiles();

        public void Dispose()
        {
            files.Dispose();
        }

        [Fact]
        public void LocalizerContext_LoadsALanguageFileAndRestoresTheBuiltInTexts()
        {
            // The registration, SourceFolder and EventUpdate are static, so the finally block
            // resets SourceFolder and unhooks the handler to keep other tests unaffected.
            LocalizerContext.AddLocalizer(typeof(TestTexts));
            LocalizerContext.SourceFolder = files.Dir;
            // The file name without its extension is the language key. The unknown name 'Unknown'
            // must be skipped without failing the load.
            files.Write("Deutsch.de-DE.xml", "<Localization><Localizer type=\"" + typeof(TestTexts).FullName +
                "\"><String name=\"Greeting\">Hallo</String><String name=\"Unknown\">x</String></Localizer></Localization>");
            int updates = 0;
            EventHandler counted = (s, e) => updates++;
            LocalizerContext.EventUpdate += counted;
            try
            {
                Assert.Equal(new[] { "Deutsch.de-DE" }, LocalizerContext.GetSourceList().Select(Path.GetFileNameWithoutExtension));
                Assert.True(LocalizerContext.LoadLanguage("Deutsch.de-DE"));
                Assert.Equal("Hallo", TestTexts.Greeting);
                Assert.Equal("Farewell", TestTexts.Farewell);

                // A missing language keeps the built-in texts.
                Assert.False(LocalizerContext.LoadLanguage("Klingon"));
                Assert.Equal("Greeting", TestTexts.Greeting);
                // Two updates are counted: one for the successful load and one for the failed load
                // that restored the built-in texts.
                Assert.Equal(2, updates);
            }
            finally
            {
                LocalizerContext.EventUpdate -= counted;
                LocalizerContext.SourceFolder = null;
            }
        }

        [Fact]
        public void DirectoryEnumerator_ListsFilesBelowAndStopsOnCancel()
        {
            Directory.CreateDirectory(Path.Combine(files.Dir, "sub"));
            files.Write("a.eml", "x");
            files.Write(Path.Combine("sub", "b.msg"), "x");

            var walk = new DirectoryEnumerator { RootFolder = files.Dir, FoldersWithSubfolders = true };
            walk.Enumerate();
            Assert.Equal(new[] { "a.eml", "b.msg" }, walk.Files.Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal(MailFileFormat.MSG, Helper.GetFileTypeByExtension(walk.Files.Single(f => f.EndsWith(".msg"))));

            // Without subfolders, b.msg in sub is no longer listed.
            walk.FoldersWithSubfolders = false;
            walk.Enumerate();
            Assert.Equal(new[] { "a.eml" }, walk.Files.Select(Path.GetFileName));

            // A handler that cancels at every step stops the walk before any file is kept.
            walk.EnumetareStep += (s, e) => e.Cancel = true;
            walk.Enumerate();
            Assert.Empty(walk.Files);
        }

        [Fact]
        public void CollectList_MergesEntriesPerFile()
        {
            var list = new CollectList();
            list.Add(new MailLink { SourcePath = "/m/box.pst", EntryId = "e1" });
            list.Add("/m/box.pst|e2");
            // Links merge per file without regard to case: BOX.pst joins box.pst, and the
            // duplicate e1 is kept once.
            list.Add(new MailLink { SourcePath = "/m/BOX.pst", EntryId = "e1" });
            list.Add("/m/one.eml");
            list.Add(MailContainerPath.MakeString("/m/box.pst", "\\Inbox") + "|e3");

            var paths = list.ToList();
            // The string with a '|e2' suffix stays its own path, and the container path with a
            // folder gets its own entry keyed by file and folder.
            Assert.Equal(new[] { "/m/box.pst", "/m/box.pst|e2", "/m/one.eml", "/m/box.pst::\\Inbox" }, paths.Select(p => p.Path));
            Assert.Equal(new[] { "e1" }, paths[0].Entries);
            // A plain file added without an entry loads all its mails and has null Entries.
            Assert.True(paths[2].LoadAll);
            Assert.Null(paths[2].Entries);
            Assert.Equal(new[] { "e3" }, paths[3].Entries);
        }
    }
}
