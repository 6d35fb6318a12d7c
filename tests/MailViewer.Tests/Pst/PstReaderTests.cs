/*
 * These tests write PST files with PstBuilder and MSG files with MsgKit and OpenMcdf. They open
 * them with the MailDex library's readers, built by reflection. They check folders, message lists,
 * recipients, bodies, named properties, attachment bytes, embedded messages, saving as MSG and the
 * trial limit of ten messages. Each test instance gets its own temp directory and sets the
 * process-wide licence in its constructor. Dispose clears the licence, disposes the readers and
 * deletes the directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using MailDex.Lib.License;
using MailDex.Lib.Messaging;
using MailDex.Lib.PST.Messaging;
using MailDex.Lib.Readers;
using MsgKit;
using OpenMcdf;
using Xunit;

namespace MailViewer.Tests.Pst
{
    /// <summary>The library's licence info is process-wide: these tests set it, so they run apart from the others.</summary>
    [CollectionDefinition("LicenceInfo", DisableParallelization = true)]
    public class LicenceInfoCollection
    {
    }

    [Collection("LicenceInfo")]
    public class PstReaderTests : IDisposable
    {
        /// <summary>
        /// The All flags let reflection reach instance and static members, public or not.
        /// </summary>
        private const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly Assembly Library = typeof(ReaderFactory).Assembly;
        /// <summary>
        /// The 20000 bytes hold (i * 7) mod 256, so byte 37 is 259 mod 256 = 3. That is longer than
        /// two Unicode data blocks, so the attachment spans three blocks under an XBLOCK.
        /// </summary>
        private static readonly byte[] Data = Enumerable.Range(0, 20000).Select(i => (byte)(i * 7)).ToArray();
        /// <summary>
        /// The store's record key, also used in the root entry id written by BuildPst.
        /// </summary>
        private static readonly byte[] StoreKey = new Guid("0f1e2d3c-4b5a-6978-8796-a5b4c3d2e1f0").ToByteArray();

        /// <summary>
        /// A unique directory per test instance, so test files never collide.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "pst-" + Guid.NewGuid().ToString("N"));
        private readonly List<IReader> readers = new List<IReader>();

        public PstReaderTests()
        {
            Directory.CreateDirectory(dir);
            // A licence must be present before any reader runs. The trial test later switches its
            // Trial flag on this same object.
            LicenseManager.LicenseInfo = new LicenseInfo("ANY-KEY");
        }

        public void Dispose()
        {
            // Readers are disposed, closing their file streams, before the directory is deleted. A
            // failed delete is ignored.
            LicenseManager.LicenseInfo = null;
            readers.ForEach(r => r.Dispose());
            try { Directory.Delete(dir, true); } catch { }
        }

        /// <summary>The reader of a PST, made behind the licence check: what PstReaderBase's constructor does after it.</summary>
        internal static IReader OpenPst(string path, bool unicode, bool fourK = false)
        {
            var type = Library.GetType(fourK ? "Interop.FourKPstReader" : unicode ? "Interop.UnicodePstReader" : "Interop.AnsiPstReader", true);
            // GetUninitializedObject runs no constructor and no field initializers, so every
            // member the reader needs is set by hand below.
            var reader = (BaseReader)FormatterServices.GetUninitializedObject(type);
            // The stream belongs to the reader. Callers add the reader to readers so it is
            // disposed.
            var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            typeof(BaseReader).GetProperty("InputStream", All).SetValue(reader, stream);
            reader.FilePath = path;
            var pst = type.BaseType;
            var resolverField = pst.GetField("blockResolver", All);
            // The resolver gets the stream and 65536 for 4K files or 8192 otherwise.
            var resolver = Activator.CreateInstance(resolverField.FieldType, All, null, new object[] { stream, fourK ? 65536u : 8192u }, null);
            resolverField.SetValue(reader, resolver);
            var tableField = pst.GetField("propertyReader", All);
            // The property reader is built on the same resolver instance.
            tableField.SetValue(reader, Activator.CreateInstance(tableField.FieldType, All, null, new[] { resolver }, null));
            // The resolver is initialised only after both fields are set, and the message store is
            // loaded last.
            resolverField.FieldType.GetMethod("Initialize", All).Invoke(resolver, null);
            pst.GetMethod("LoadMessageStore", All).Invoke(reader, null);
            return reader;
        }

        private IReader OpenMsg(string path)
        {
            // The MSG reader is also built without its constructor. Its message folder gets the
            // name "msg", and ReadMessages later takes it through RootFolder.
            var reader = (BaseReader)FormatterServices.GetUninitializedObject(Library.GetType("MailDex.Formats.MsgReader", true));
            reader.GetType().GetField("messageFolder", All).SetValue(reader, new Folder { Name = "msg" });
            typeof(BaseReader).GetProperty("InputStream", All).SetValue(reader, new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read));
            reader.FilePath = path;
            readers.Add(reader);
            return reader;
        }

        /// <summary>
        /// Duplicate tags would make ToDictionary throw.
        /// </summary>
        private static Dictionary<uint, byte[]> Cells(params (uint tag, byte[] value)[] cells) => cells.ToDictionary(c => c.tag, c => c.value);

        private static byte[] I(int v) => BitConverter.GetBytes(v);

        /// <summary>
        /// The FILETIME of 9:30 UTC on the given day of May 2024, as 8 bytes.
        /// </summary>
        private static byte[] T(int day) => BitConverter.GetBytes(new DateTime(2024, 5, day, 9, 30, 0, DateTimeKind.Utc).ToFileTimeUtc());

        /// <summary>Two folders; three messages with To/CC recipients; an HTML body; a file and a message attached; bulk more messages in Sent Items.</summary>
        internal static byte[] BuildPst(bool unicode, int bulk = 0, bool fourK = false)
        {
            // The Unicode file is written with the permutation encoding, the ANSI file with the cyclic one (which is its own inverse).
            var codec = Library.GetType("MailDex.Lib.PST.NDB.BlockCodec", true);
            var R = (byte[])codec.GetField("R", All).GetValue(null);
            // The Unicode builder substitutes every byte through the library's R table. The ANSI
            // builder calls the library's Decode with method 2 and the BID.
            var b = unicode ? new PstBuilder(true, fourK, 1, (data, bid) => { for (int i = 0; i < data.Length; i++) data[i] = R[data[i]]; })
                : new PstBuilder(false, false, 2, (data, bid) => codec.GetMethod("Decode", All).Invoke(null, new object[] { data, (byte)2, (uint)bid }));
            ushort S = b.Str;
            // A tag is the property id shifted left 16 with the type: 0x3001 becomes 0x3001001F in
            // Unicode and 0x3001001E in ANSI.
            uint name = (uint)(0x3001 << 16 | S);
            // Nid 0x21 is the message store. Its root entry id is 4 zero bytes, the store key and
            // the root folder nid 0x122.
            b.Node(0x21, 0, b.Pc((0x0FF9, PstBuilder.Binary, StoreKey), (0x3001, S, b.Text("Test store")),
                (0x35E0, PstBuilder.Binary, new byte[4].Concat(StoreKey).Concat(I(0x122)).ToArray())));
            // Nid 0x61 is the name-to-id map, with 251 buckets and 16 zero GUID bytes. It holds
            // one entry naming "TestName" (16 UTF-16 bytes at string offset 0). Index 0 maps that
            // name to property 0x8000, which the report sets and which is read back through
            // NamedProperties.
            b.Node(0x61, 0, b.Pc((0x0001, PstBuilder.Int32, I(251)), (0x0002, PstBuilder.Binary, new byte[16]),
                (0x0003, PstBuilder.Binary, I(0).Concat(BitConverter.GetBytes((ushort)5)).Concat(new byte[2]).ToArray()),
                (0x0004, PstBuilder.Binary, I(16).Concat(Encoding.Unicode.GetBytes("TestName")).ToArray())));

            // A folder's property context holds its name, content count, unread count 0 and a
            // has-subfolders flag.
            Func<string, int, bool, byte[]> folder = (n, count, subfolders) => b.Pc((0x3001, S, b.Text(n)), (0x3602, PstBuilder.Int32, I(count)),
                (0x3603, PstBuilder.Int32, I(0)), (0x360A, PstBuilder.Bool, new[] { (byte)(subfolders ? 1 : 0) }));
            // The root folder is its own parent.
            b.Node(0x122, 0x122, folder("Root", 0, true));
            // The low five bits of a nid give its type: 0x12D is the root's hierarchy table,
            // 0x8022 and 0x8042 are folders, 0x802E and 0x804E are their contents tables, and
            // 0x200024 onward are messages.
            b.Node(0x12D, 0, b.Tc(new[] { name, 0x36020003u }, (0x8022, Cells((name, b.Text("Inbox")), (0x36020003, I(2)))),
                (0x8042, Cells((name, b.Text("Sent Items")), (0x36020003, I(1))))));
            b.Node(0x8022, 0x122, folder("Inbox", 2, false));
            b.Node(0x8042, 0x122, folder("Sent Items", 1 + bulk, false));
            uint subject = (uint)(0x0037 << 16 | S);
            b.Node(0x802E, 0, b.Tc(new[] { subject, 0x0E070003u }, (0x200024, Cells((subject, b.Text("Quarterly report")), (0x0E070003, I(0x11)))),
                (0x200044, Cells((subject, b.Text("Lunch")), (0x0E070003, I(0x11))))));
            // Bulk message nids continue in steps of 0x20 from 0x200084.
            var bulkIds = Enumerable.Range(1, bulk).Select(i => (uint)(0x200064 + i * 0x20)).ToList();
            b.Node(0x804E, 0, b.Tc(new[] { subject }, new[] { 0x200064u }.Concat(bulkIds).Select(id => (id, Cells((subject, b.Text("Sent note"))))).ToArray()));

            uint[] recipientTags = { 0x0C150003, name, (uint)(0x3002 << 16 | S), (uint)(0x3003 << 16 | S), (uint)(0x39FE << 16 | S) };
            Func<(int type, string who)[], ulong> recipients = list => b.Block(b.Tc(recipientTags, list.Select((r, i) => ((uint)i + 1, Cells(
                (0x0C150003, I(r.type)), (name, b.Text(r.who)), ((uint)(0x3002 << 16 | S), b.Text("SMTP")),
                ((uint)(0x3003 << 16 | S), b.Text(r.who.ToLower() + "@example.com")), ((uint)(0x39FE << 16 | S), b.Text(r.who.ToLower() + "@example.com"))))).ToArray()));
            Func<string, string, int, int, (ushort, ushort, byte[])[], byte[]> message = (subj, body, day, flags, extra) => b.Pc(new (ushort, ushort, byte[])[] {
                (0x001A, S, b.Text("IPM.Note")), (0x0037, S, b.Text(subj)), (0x0039, PstBuilder.Time, T(day)), (0x0E06, PstBuilder.Time, T(day)),
                (0x0E07, PstBuilder.Int32, I(flags)), (0x0042, S, b.Text("Alice")), (0x0064, S, b.Text("SMTP")), (0x0065, S, b.Text("alice@example.com")),
                (0x5D02, S, b.Text("alice@example.com")), (0x1000, S, b.Text(body)) }.Concat(extra).ToArray());
            // The attachment table columns are size, file name, attach method and rendering
            // position.
            uint[] attachmentTags = { 0x0E200003, (uint)(0x3704 << 16 | S), 0x37050003, 0x370B0003 };

            // Quarterly report: HTML body, a named property, high importance, To and CC, a file (data in a subnode) and an attached message.
            var fileAttachment = b.Pc((0x3705, PstBuilder.Int32, I(1)), (0x3707, S, b.Text("data.bin")), (0x3704, S, b.Text("data.bin")),
                (0x0E20, PstBuilder.Int32, I(Data.Length)), (0x3701, PstBuilder.Binary | 0x8000, I(0x803F)));
            var embedded = message("Original note", "Original text", 1, 1, new (ushort, ushort, byte[])[0]);
            // The Obj value is the embedded message's subnode nid 0x8084 followed by 100.
            var attachedMessage = b.Pc((0x3705, PstBuilder.Int32, I(5)), (0x3001, S, b.Text("Forwarded note")),
                (0x0E20, PstBuilder.Int32, I(100)), (0x3701, PstBuilder.Obj, I(0x8084).Concat(I(100)).ToArray()));
            // The report adds an HTML body as UTF-8 bytes with code page 65001, a native body
            // value of 3, named property 0x8000 and importance 2. Its subnodes are the recipient
            // table 0x692, the attachment table 0x671, attachment 0x8025 with its data in subnode
            // 0x803F, and attachment 0x8045 whose embedded message 0x8084 has its own recipient
            // table.
            b.Node(0x200024, 0x8022, message("Quarterly report", "Figures attached", 2, 0x11, new[] {
                    ((ushort)0x1013, PstBuilder.Binary, Encoding.UTF8.GetBytes("<html><body><b>Figures</b> attached – Ünïcode</body></html>")),
                    ((ushort)0x3FDE, PstBuilder.Int32, I(65001)), ((ushort)0x1016, PstBuilder.Int32, I(3)), ((ushort)0x8000, S, b.Text("named value")),
                    ((ushort)0x0017, PstBuilder.Int32, I(2)) }),
                b.Subnodes(new ulong[] { 0x692, recipients(new[] { (1, "Bob"), (2, "Carol") }), 0 },
                    new ulong[] { 0x671, b.Block(b.Tc(attachmentTags,
                        (0x8025, Cells((0x0E200003, I(Data.Length)), ((uint)(0x3704 << 16 | S), b.Text("data.bin")), (0x37050003, I(1)), (0x370B0003, I(-1)))),
                        (0x8045, Cells((0x0E200003, I(100)), (0x37050003, I(5)), (0x370B0003, I(-1)))))), 0 },
                    new ulong[] { 0x8025, b.Block(fileAttachment), b.Subnodes(new ulong[] { 0x803F, b.Block(Data), 0 }) },
                    new ulong[] { 0x8045, b.Block(attachedMessage), b.Subnodes(new ulong[] { 0x8084, b.Block(embedded), b.Subnodes(new ulong[] { 0x692, recipients(new[] { (1, "Dave") }), 0 }) }) }));
            // Lunch: flagged as having attachments, but its attachment table is empty.
            b.Node(0x200044, 0x8022, message("Lunch", "At noon?", 3, 0x11, new (ushort, ushort, byte[])[0]),
                b.Subnodes(new ulong[] { 0x692, recipients(new[] { (1, "Bob") }), 0 }, new ulong[] { 0x671, b.Block(b.Tc(attachmentTags)), 0 }));
            // Sent note has recipients but no attachment table subnode.
            b.Node(0x200064, 0x8042, message("Sent note", "Sent text", 4, 1, new (ushort, ushort, byte[])[0]),
                b.Subnodes(new ulong[] { 0x692, recipients(new[] { (1, "Erin") }), 0 }));
            // Bulk messages carry only a subject and no subnodes, which is enough to be listed and
            // counted.
            bulkIds.ForEach(id => b.Node(id, 0x8042, b.Pc((0x0037, S, b.Text("Bulk")))));
            return b.ToArray();
        }

        [Theory]
        [InlineData(true, false, 23)]
        [InlineData(false, false, 14)]
        [InlineData(true, true, 36)]
        public void ReadsFoldersMessagesAttachmentsAndEmbeddedMessages(bool unicode, bool fourK, int version)
        {
            var path = Path.Combine(dir, "test.pst");
            File.WriteAllBytes(path, BuildPst(unicode, 0, fourK));
            using (var s = File.OpenRead(path))
            {
                // ReadPstVersion reads the version from the header and must match the value
                // PstBuilder wrote.
                Assert.Equal((ushort)version, typeof(ReaderFactory).GetMethod("ReadPstVersion", All).Invoke(null, new object[] { s }));
            }
            var reader = OpenPst(path, unicode, fourK);
            readers.Add(reader);

            // Folder tree.
            Assert.Equal(new[] { "Inbox", "Sent Items" }, reader.RootFolder.SubFolders.Select(f => f.Name));
            var inbox = reader.GetFolder("Inbox");
            Assert.Equal(2, inbox.ItemsCount);

            // Message list.
            var messages = reader.ReadMessages(inbox).ToList();
            // The list follows the row order of the contents table.
            Assert.Equal(new[] { "Quarterly report", "Lunch" }, messages.Select(m => m.Subject));
            Assert.Equal("Sent note", reader.ReadMessages(reader.GetFolder("Sent Items")).Single().Subject);
            var report = messages[0];
            Assert.Equal("Bob", report.To.Single().DisplayName);
            Assert.Equal("carol@example.com", report.CC.Single().SmtpAddress);
            Assert.Contains("<b>Figures</b> attached – Ünïcode", report.HTMLBody);
            Assert.Equal("Figures attached", report.Body);
            Assert.Equal("alice@example.com", report.FromSMTPAddress);
            // Assert.Equal on DateTime compares ticks and ignores Kind, so the reader must return
            // the UTC clock value of 9:30.
            Assert.Equal(new DateTime(2024, 5, 2, 9, 30, 0), report.SubmittedTime);
            // An attachment table without rows leaves no attachments.
            Assert.Empty(messages[1].Attachments);

            // Message by entry id, with its folder.
            var again = reader.ReadMessage(report.EntryID);
            Assert.Equal("Quarterly report", again.Subject);
            Assert.Equal("Inbox", ((Folder)again.Folder).Name);
            Assert.Equal("named value", again.NamedProperties["TestName"].Item2);

            // Attachment bytes from the attachment's subnode (three data blocks under an XBLOCK).
            var file = report.Attachments.Single(a => a.AttachMethod == AttachMethod.ATTACH_BY_VALUE);
            Assert.Equal("data.bin", file.SafeAttachmentFileName);
            var bytes = new MemoryStream();
            reader.WriteAttachment(file, bytes);
            // All 20000 bytes must come back in order across the XBLOCK's three data blocks.
            Assert.Equal(Data, bytes.ToArray());

            // Embedded message.
            var attached = report.Attachments.Single(a => a.AttachMethod == AttachMethod.ATTACH_EMBEDDED_MSG);
            var inner = reader.GetAttachmentMessage(attached);
            Assert.Equal("Original note", inner.Subject);
            Assert.Equal("Dave", inner.To.Single().DisplayName);

            // Saved as .msg, read back by the MSG reader.
            var msgPath = Path.Combine(dir, "saved.msg");
            reader.SaveMessage(report, msgPath);
            // The MSG reader ignores nothing here: it is given an empty entry id and reads the
            // single saved message.
            var saved = OpenMsg(msgPath).ReadMessage(string.Empty);
            Assert.Equal("Quarterly report", saved.Subject);
            Assert.Equal(new[] { "bob@example.com" }, saved.To.Select(r => r.EmailAddress));
            Assert.Equal(new[] { "carol@example.com" }, saved.CC.Select(r => r.EmailAddress));
            Assert.Equal("data.bin", saved.Attachments.Select(a => a.SafeAttachmentFileName).First());
            // The saved file keeps both the file attachment and the embedded message.
            Assert.Equal(2, saved.Attachments.Count);
            // Its high importance is kept.
            Assert.Equal(2, saved.Properties[MailDex.Lib.PST.LTP.Structs.PropertyID.PidTagImportance]);
        }

        [Fact]
        public void TrialLicenceReadsTenMessagesPerFolder()
        {
            var path = Path.Combine(dir, "bulk.pst");
            // Sent Items gets 1 + 14 = 15 messages.
            File.WriteAllBytes(path, BuildPst(true, 14));
            var reader = OpenPst(path, true);
            readers.Add(reader);
            var sent = reader.GetFolder("Sent Items");
            Assert.Equal(15, reader.ReadMessages(sent).Count());
            // Trial is switched on in the same licence object. The same reader is then capped at
            // 10, so the limit is applied on each ReadMessages call.
            typeof(LicenseInfo).GetProperty("Trial").SetValue(LicenseManager.LicenseInfo, true);
            Assert.Equal(10, reader.ReadMessages(sent).Count());
        }

        [Fact]
        public void MsgReaderReadsRecipientsRtfBodyAttachmentsAndEmbeddedMessage()
        {
            var innerPath = Path.Combine(dir, "inner.msg");
            using (var inner = new Email(new Sender("dave@example.com", "Dave"), "Inner subject"))
            {
                inner.Recipients.AddTo("erin@example.com", "Erin");
                inner.BodyText = "inner text";
                inner.Save(innerPath);
            }

            var path = Path.Combine(dir, "outer.msg");
            using (var email = new Email(new Sender("alice@example.com", "Alice"), "Outer subject"))
            {
                email.Recipients.AddTo("bob@example.com", "Bob");
                email.Recipients.AddCc("carol@example.com", "Carol");
                email.BodyRtf = @"{\rtf1\ansi\deff0 {\fonttbl {\f0 Arial;}} Hello \b RTF\b0 body, hello RTF body.}";
                email.BodyRtfCompressed = true;
                email.Attachments.Add(new MemoryStream(Data), "data.bin");
                email.Save(path);
            }

            // MsgKit attaches files by value only: the attached message's storage is added here (MS-OXMSG).
            using (var root = RootStorage.Open(path, FileMode.Open, FileAccess.ReadWrite))
            using (var innerRoot = RootStorage.OpenRead(innerPath))
            {
                // MsgKit stored data.bin as attachment 0, so the embedded message is added as
                // attachment 1.
                var attachment = root.CreateStorage("__attach_version1.0_#00000001");
                using (var props = attachment.CreateStream("__properties_version1.0"))
                {
                    // The properties stream gets an 8-byte attachment header and one 16-byte
                    // entry. The entry is tag 0x37050003, flags 6 and value 5 (embedded message),
                    // then 4 zero bytes.
                    var entry = new byte[8].Concat(BitConverter.GetBytes(0x37050003u)).Concat(I(6)).Concat(I(5)).Concat(I(0)).ToArray();
                    props.Write(entry, 0, entry.Length);
                }
                var embedded = attachment.CreateStorage("__substg1.0_3701000D");
                // The inner file's whole storage tree is copied under the embedded message
                // storage.
                innerRoot.CopyTo(embedded);
                var top = new MemoryStream();
                using (var s = innerRoot.OpenStream("__properties_version1.0")) s.CopyTo(top);
                embedded.Delete("__properties_version1.0");
                using (var props = embedded.CreateStream("__properties_version1.0"))
                {
                    // A top-level properties header is 32 bytes, while an embedded message's is
                    // 24. The first 24 bytes are kept and the 8 after them dropped.
                    var raw = top.ToArray().Take(24).Concat(top.ToArray().Skip(32)).ToArray();
                    props.Write(raw, 0, raw.Length);
                }
            }

            var reader = OpenMsg(path);
            var message = reader.ReadMessages(reader.RootFolder).Single();
            Assert.Equal("Outer subject", message.Subject);
            Assert.Equal("Bob", message.To.Single().DisplayName);
            Assert.Equal("carol@example.com", message.CC.Single().EmailAddress);
            Assert.Contains(@"Hello \b RTF\b0 body, hello RTF body.", message.RtfBody);

            // The attach methods are 1 (by value) for data.bin and 5 (embedded message), in
            // storage order.
            Assert.Equal(new[] { 1, 5 }, message.Attachments.Select(a => (int)a.AttachMethod));
            var bytes = new MemoryStream();
            reader.WriteAttachment(message.Attachments[0], bytes);
            Assert.Equal(Data, bytes.ToArray());

            var attached = message.Attachments.Single(a => a.AttachMethod == AttachMethod.ATTACH_EMBEDDED_MSG);
            var innerMessage = reader.GetAttachmentMessage(attached);
            Assert.Equal("Inner subject", innerMessage.Subject);
            Assert.Equal("Erin", innerMessage.To.Single().DisplayName);
        }
    }
}
