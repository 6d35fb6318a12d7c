/*
 * Presents a zip archive of XML mail entries as folders and messages, using the base class's
 * InputStream as the only data source. The constructor builds the whole folder tree once from the
 * directory entries. Each later read reopens the zip on the same stream without closing it.
 * Message reads deserialize an entry into the emails type, map its first element onto a Message,
 * and link it to the folder that GetFolder returns for the entry's directory. Attachment export
 * copies a named entry's bytes to the caller's stream. The only state kept between calls is
 * rootFolder and the shared stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using App.Resources;
using MailDex.Lib.Messaging;
using MailDex.Lib.OLM;
using MailDex.Lib.PST.Messaging;
using Attachment = MailDex.Lib.Messaging.Attachment;
using Recipient = MailDex.Lib.Messaging.Recipient;

namespace MailDex.Formats
{
    /// <summary>
    /// The folder tree is fixed at construction, while message data is parsed again on every read
    /// call.
    /// </summary>
    internal class OlmArchiveReader : MsgExporter
    {
        /// <summary>
        /// Top of the folder tree built by PopulateFolders and returned by RootFolder; every folder
        /// made from an entry path hangs beneath it.
        /// </summary>
        private Folder rootFolder;

        internal OlmArchiveReader(Stream inStream)
            : base(inStream)
        {
            // Building the tree here means RootFolder is complete before any read; an unreadable
            // zip makes the constructor throw.
            PopulateFolders();
        }

        private void PopulateFolders()
        {
            // Every method reopens the archive from the start of the shared stream, so the
            // position is reset first.
            InputStream.Position = 0;

            // leaveOpen is true so that disposing the archive keeps InputStream usable for later
            // reads.
            using (ZipArchive archive = new ZipArchive(InputStream, ZipArchiveMode.Read, true))
            {
                rootFolder = new Folder
                {
                    Name = StringTable.CachedString2(),
                    EntryID = StringTable.CachedString476(),
                    Path = StringTable.CachedString462()
                };

                // Directory entries have an empty Name. Those whose slash-trimmed path ends with
                // the StringTable value get no call of their own, though a deeper directory
                // beneath one still creates it as an intermediate folder.
                var folderEntries = archive.Entries.Where(e => string.IsNullOrWhiteSpace(e.Name) && !e.FullName.Trim(new[] { '/' }).EndsWith(StringTable.CachedString504()));

                foreach (var folderEntry in folderEntries)
                {
                    PopulateFolder(folderEntry, archive.Entries);
                }
            }
        }

        /// <summary>
        /// Walks the path one segment at a time from the root, reusing a matching child or creating
        /// it. For example, "A/B/" and then "A/C/" yield a single A with children B and C, whatever
        /// order the entries come in.
        /// </summary>
        private void PopulateFolder(ZipArchiveEntry entry, IEnumerable<ZipArchiveEntry> entries)
        {
            var currentRoot = rootFolder;

            var parts = entry.FullName.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < parts.Length; i++)
            {
                var name = parts[i];

                // A null SubFolders on a fresh folder counts as no match. SingleOrDefault would
                // throw on two same-named children, but this method only adds a child when none
                // matches.
                var subFolder = currentRoot.SubFolders?.SingleOrDefault(f => f.Name == name);

                if (subFolder == null)
                {
                    var newFolder = new Folder
                    {
                        Name = name
                    };

                    // The parent link is made before ItemsCount reads subFolder.Path.
                    newFolder.SetParentObject(currentRoot);
                    subFolder = newFolder;
                    // Counts file entries (non-empty Name) whose full name, with StringTable regex
                    // matches removed and slashes trimmed, equals this folder's trimmed path.
                    // Every new folder rescans all entries, so construction cost grows with
                    // folders times entries.
                    subFolder.ItemsCount = entries.Count(e => !string.IsNullOrEmpty(e.Name) && Regex.Replace(e.FullName, StringTable.CachedString517(), string.Empty).Trim(new[] { '/', '\\' }) == subFolder.Path.Trim(new[] { '/', '\\' }));
                    currentRoot.Add(subFolder);
                    currentRoot = subFolder;
                }
                else
                {
                    currentRoot = subFolder;
                }
            }
        }

        /// <summary>
        /// Skips DTDs and sets no XmlResolver, so the reader loads no external resources. Malformed
        /// XML makes Deserialize throw, and a root of another type comes back as null from the
        /// cast.
        /// </summary>
        private emails GetEmails(Stream xmlStream)
        {
            var serializer = new XmlSerializer(typeof(emails));
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };

            using (var reader = XmlReader.Create(xmlStream, settings))
            {
                return serializer.Deserialize(reader) as emails;
            }
        }

        /// <summary>
        /// Only the first email element is mapped, and an empty array returns null. fileSize is the
        /// entry's uncompressed length, narrowed to int.
        /// </summary>
        private Message GetMessage(emails email, long fileSize)
        {
            Message msg = null;

            if (email.email.Length >= 1)
            {
                var mail = email.email[0];

                // The sender fields read only the first from-address. A missing sent or received
                // time becomes DateTime.MinValue.
                msg = new Message
                {
                    Subject = mail.OPFMessageCopySubject?.Value,
                    FromEmailAddress = mail.OPFMessageCopyFromAddresses?.emailAddress[0].OPFContactEmailAddressAddress,
                    FromName = mail.OPFMessageCopyFromAddresses?.emailAddress[0].OPFContactEmailAddressName,
                    FromEmailAddressType = mail.OPFMessageCopyFromAddresses?.emailAddress[0].OPFContactEmailAddressType,
                    SubmittedTime = mail.OPFMessageCopySentTime?.Value ?? DateTime.MinValue,
                    DeliveryTime = mail.OPFMessageCopyReceivedTime?.Value ?? DateTime.MinValue,
                    Size = (int)fileSize
                };

                msg.Body = mail.OPFMessageCopyBody?.Value;
                msg.HTMLBody = mail.OPFMessageCopyHTMLBody?.Value;

                // Neither body gives Unknown, only plain gives BodyText, and only HTML gives
                // BodyHtml. When both exist, IsHtml decides from the HTML text.
                if (msg.HTMLBody == null && msg.Body == null)
                {
                    msg.NativeBodyType = BodyType.Unknown;
                }
                else if (msg.HTMLBody == null)
                {
                    msg.NativeBodyType = BodyType.BodyText;
                }
                else if (msg.Body == null)
                {
                    msg.NativeBodyType = BodyType.BodyHtml;
                }
                else
                {
                    msg.NativeBodyType = IsHtml(mail.OPFMessageCopyHTMLBody.Value) ? BodyType.BodyHtml : BodyType.BodyText;
                }

                // The Read flag is set whenever the value differs from the StringTable value,
                // including when it or its element is missing.
                if (mail.OPFMessageGetIsRead?.Value != StringTable.CachedString507())
                {
                    msg.MessageFlags |= MessageFlags.Read;
                }

                if (email.email[0].OPFMessageCopyAttachmentList != null && email.email[0].OPFMessageCopyAttachmentList.messageAttachment.Length >= 1)
                {
                    msg.Attachments = new List<Attachment>();
                    msg.MessageFlags |= MessageFlags.HasAttachments;

                    foreach (var att in email.email[0].OPFMessageCopyAttachmentList.messageAttachment)
                    {
                        // AttachmentSize keeps the text before the last StringTable separator,
                        // parses it as decimal, multiplies and only then truncates to int: a
                        // prefix of "12.7" gives 13004. With no separator, LastIndexOf
                        // returns -1 and Substring throws.
                        var pstAtt = new Attachment
                        {
                            EntryID = att.OPFAttachmentURL,
                            AttachFilename = att.OPFAttachmentName,
                            AttachExtension = att.OPFAttachmentContentExtension,
                            AttachmentSize = (int)(decimal.Parse(att.OPFAttachmentContentFileSize.Substring(0, att.OPFAttachmentContentFileSize.LastIndexOf(StringTable.CachedString508()))) * 1024),
                            ContentID = att.OPFAttachmentContentID,
                            AttachMethodCode = AttachmentMethod.IByValue
                        };

                        msg.Attachments.Add(pstAtt);
                        // Message Size ends as the entry length plus every attachment's estimated
                        // size.
                        msg.Size += pstAtt.AttachmentSize;
                    }
                }

                // BCC, then CC, then To addresses are appended to one list that is created on
                // first use, each with its own recipient type.
                if (email.email[0].OPFMessageCopyBCCAddresses != null && email.email[0].OPFMessageCopyBCCAddresses.emailAddress != null && email.email[0].OPFMessageCopyBCCAddresses.emailAddress.Length > 0)
                {
                    if (msg.Recipients == null)
                    {
                        msg.Recipients = new List<Recipient>();
                    }

                    foreach (var recipient in email.email[0].OPFMessageCopyBCCAddresses.emailAddress)
                    {
                        msg.Recipients.Add(new Recipient
                        {
                            SmtpAddress = recipient.OPFContactEmailAddressAddress,
                            DisplayName = recipient.OPFContactEmailAddressName,
                            RecipientType = RecipientType.Bcc
                        });
                    }
                }

                // Same pattern as the BCC block, continuing the shared list.
                if (email.email[0].OPFMessageCopyCCAddresses != null && email.email[0].OPFMessageCopyCCAddresses.emailAddress != null && email.email[0].OPFMessageCopyCCAddresses.emailAddress.Length > 0)
                {
                    if (msg.Recipients == null)
                    {
                        msg.Recipients = new List<Recipient>();
                    }

                    foreach (var recipient in email.email[0].OPFMessageCopyCCAddresses.emailAddress)
                    {
                        msg.Recipients.Add(new Recipient
                        {
                            SmtpAddress = recipient.OPFContactEmailAddressAddress,
                            DisplayName = recipient.OPFContactEmailAddressName,
                            RecipientType = RecipientType.Cc
                        });
                    }
                }

                // Same pattern again; To addresses end up after BCC and CC.
                if (email.email[0].OPFMessageCopyToAddresses != null && email.email[0].OPFMessageCopyToAddresses.emailAddress != null && email.email[0].OPFMessageCopyToAddresses.emailAddress.Length > 0)
                {
                    if (msg.Recipients == null)
                    {
                        msg.Recipients = new List<Recipient>();
                    }

                    foreach (var recipient in email.email[0].OPFMessageCopyToAddresses.emailAddress)
                    {
                        msg.Recipients.Add(new Recipient
                        {
                            SmtpAddress = recipient.OPFContactEmailAddressAddress,
                            DisplayName = recipient.OPFContactEmailAddressName,
                            RecipientType = RecipientType.PrimaryRecipient
                        });
                    }
                }

                return msg;
            }

            return null;
        }

        /// <summary>
        /// True when any of five StringTable markers occurs. IndexOf(string) uses a
        /// culture-sensitive comparison.
        /// </summary>
        private bool IsHtml(string body)
        {
            return body.IndexOf(StringTable.CachedString488()) >= 0 || body.IndexOf(StringTable.CachedString509()) >= 0
                    || body.IndexOf(StringTable.CachedString510()) >= 0 || body.IndexOf(StringTable.CachedString511()) >= 0
                    || body.IndexOf(StringTable.CachedString512()) >= 0;
        }

        public override Folder RootFolder { get { return rootFolder; } }

        /// <summary>
        /// Leaves the message unchanged; both other read paths return messages that are already
        /// populated.
        /// </summary>
        public override void ReadMessage(Message msg)
        {
        }

        /// <summary>
        /// EntryID is a zip entry's full name, the same value ReadMessages assigns, so IDs from
        /// listing can be read back here. A name not in the archive gives a null entry.
        /// </summary>
        public override Message ReadMessage(string EntryID)
        {
            InputStream.Position = 0;
            Message msg = null;

            using (ZipArchive archive = new ZipArchive(InputStream, ZipArchiveMode.Read, true))
            {
                var file = archive.GetEntry(EntryID);

                using (var strm = file.Open())
                {
                    var email = GetEmails(strm);

                    msg = GetMessage(email, file.Length);
                    msg.EntryID = file.FullName;

                    // Keeps the text before the file name, so "A/B/m.xml" resolves the folder
                    // "A/B/".
                    var folderPath = file.FullName.Substring(0, file.FullName.LastIndexOf(file.Name));

                    msg.SetParentObject(GetFolder(folderPath));

                    strm.Close();
                }
            }

            return msg;
        }

        /// <summary>
        /// With subfolders, the folder path without leading or trailing slashes, followed by "/",
        /// is matched as a prefix of each full name, so a sibling folder whose name begins with
        /// this one's is not taken; the root takes every entry. Without subfolders, each entry's
        /// directory, normalised to forward slashes and trimmed, must equal the trimmed folder path.
        /// Directory entries may be returned and are dropped by the caller's Length check.
        /// </summary>
        private List<ZipArchiveEntry> GetFolderMessages(IEnumerable<ZipArchiveEntry> entries, Folder parentFolder, bool includeSubFolders)
        {
            if (includeSubFolders)
            {
                var prefix = parentFolder.Path.Trim(new[] { '\\', '/' });
                return entries.Where(e => prefix.Length == 0 || e.FullName.StartsWith(prefix + "/")).ToList();
            }

            return entries.Where(e => Path.GetDirectoryName(e.FullName).Replace('\\', '/').Trim(new[] { '/', '\\' }) == parentFolder.Path.Trim(new[] { '/', '\\' })).ToList();
        }

        /// <summary>
        /// An iterator: nothing runs, including the rewind, until enumeration starts, and the
        /// archive stays open until enumeration ends. Other calls that move InputStream must not
        /// run while it is being enumerated.
        /// </summary>
        public override IEnumerable<Message> ReadMessages(Folder inFolder, bool includeSubfolders = false)
        {
            InputStream.Position = 0;

            using (ZipArchive archive = new ZipArchive(InputStream, ZipArchiveMode.Read, true))
            {
                // A null folder means every entry in the archive.
                var entries = (inFolder != null) ? GetFolderMessages(archive.Entries, inFolder, includeSubfolders) : archive.Entries.ToList();

                foreach (var entry in entries)
                {
                    // Only non-empty entries whose name starts with the StringTable prefix are
                    // treated as messages.
                    if (entry.Length > 0 && entry.Name.StartsWith(StringTable.CachedString15()))
                    {
                        using (var strm = entry.Open())
                        {
                            Message msg = null;
                            var folderPath = entry.FullName.Substring(0, entry.FullName.LastIndexOf(entry.Name));
                            // Any failure while parsing or linking still yields a message, so one
                            // bad entry never stops enumeration.
                            try
                            {
                                var email = GetEmails(strm);

                                msg = GetMessage(email, entry.Length);
                                msg.EntryID = entry.FullName;
                                msg.SetParentObject(GetFolder(folderPath));

                                strm.Close();
                            }
                            catch (Exception ex)
                            {
                                // msg is still null when parsing failed; a placeholder then
                                // carries the entry name and the exception in Errors. If the
                                // failure came after GetMessage, the partly filled message is
                                // yielded without Errors.
                                if (msg == null)
                                {
                                    msg = new Message()
                                    {
                                        EntryID = entry.FullName,
                                        Errors = new List<Exception>() { ex }
                                    };

                                    msg.SetParentObject(GetFolder(folderPath));
                                }
                            }

                            yield return msg;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The ID is resolved through GetFolder. A null result falls through to ReadMessages
        /// reading the whole archive.
        /// </summary>
        public override IEnumerable<Message> ReadMessages(string folderEntryID)
        {
            var folder = GetFolder(folderEntryID);

            return ReadMessages(folder, false);
        }

        /// <summary>
        /// att.EntryID is used as a zip entry name, and that entry's decompressed bytes are copied
        /// unchanged to outStream.
        /// </summary>
        public override Message GetAttachmentMessage(Attachment att)
        {
            throw new NotSupportedException();
        }

        public override void WriteAttachment(Attachment att, Stream outStream)
        {
            using (ZipArchive archive = new ZipArchive(InputStream, ZipArchiveMode.Read, true))
            {
                using (var file = archive.GetEntry(att.EntryID).Open())
                {
                    file.CopyTo(outStream);
                }
            }
        }
    }
}
