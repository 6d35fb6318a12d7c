/*
 * Turns one read mail message into Lucene documents and removes a mail file's documents again.
 * CreateMessageAndAttsDocuments is the entry point for indexing: it asks CreateMessageDoc for the
 * message document and CreateAttachmentDocuments for one document per attachment, and returns them
 * with the message last. Every document carries the mail file path in lower case, and that shared
 * value is what DeleteMailFileFromIndex matches to drop a file's entries. CreateWriter sets up the
 * per-field analyzers that the address fields expect, and CreateReader opens the same folder for
 * searching. The converter factory and the decrypt flag are static and shared by all calls.
 */
using Zaltenor.SmartFormats;
using Zaltenor.SmartFormats.Converters;
using Zaltenor.SmartFormats.Converters.MSOffice;
using Zaltenor.Toys;
using log4net;
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Miscellaneous;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Search;
using Lucene.Net.Store;
using Lucene.Net.Util;
using MailDex.Lib;
using MailDex.Lib.Util;
using MailIndexer.Converters;
using MailIndexer.Indexing.Resources;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace MailIndexer.Indexing
{
    public class LuceneHelperEMailLibrary
    {
        static readonly ILog log = LogManager.GetLogger(typeof(LuceneHelperEMailLibrary));

        #region Private fields etc.

        /// <summary>
        /// Lets Office attachments that OpenXMLConverter accepts go through the in-memory path;
        /// when false they fall to the factory converter below unless TextConverter accepts them.
        /// </summary>
        static bool DecryptOfficeAttFiles = true;
        /// <summary>
        /// Asked once per unsupported-by-stream attachment for a converter from the attachment's
        /// extension to "txt"; a null result means no text is produced and the attachment is
        /// indexed by name only.
        /// </summary>
        static Factory cf = new Factory();
        static Stopwatch sw = new Stopwatch();

        #endregion



        /// <summary>
        /// Base list of attachment extensions, lower case with a leading dot.
        /// CreateAttachmentDocuments extends a copy with the presentation input formats for each
        /// attachment.
        /// </summary>
        public static string[] SupportedExtensions = { ".doc", ".docx", ".xls", ".xlsx", ".ppt", ".pptx", ".rtf", ".pdf", ".txt" };



        #region Delete

        /// <summary>
        /// Removes every document whose FILEPATH term equals the lower-cased path, which covers
        /// both the message and the attachment documents written for that file. Like all
        /// IndexWriter deletes, the change is buffered and becomes visible only after a commit or a
        /// reopened reader.
        /// </summary>
        public static void DeleteMailFileFromIndex(IndexWriter writer, string filePath)
        {
            // Lower-casing here must match the lower-casing done when the FILEPATH field is
            // written, or the exact term match finds nothing.
            var filePathQuery = new TermQuery(new Term(IndexingFields.FILEPATH, filePath.ToLower()));
            writer.DeleteDocuments(filePathQuery);

            // delete also attachments
            TermQuery attachmentTypeQry = new TermQuery(new Term(IndexingFields.TYPE, AttachmentIndexingFields.TYPE_ATT_VAL));

            // Matches only the attachment documents of this file: both clauses are required.
            BooleanQuery bQuery = new BooleanQuery();
            bQuery.Add(filePathQuery, Occur.MUST);
            bQuery.Add(attachmentTypeQry, Occur.MUST);

            writer.DeleteDocuments(bQuery);
        }
        #endregion



        #region Create reader and writer

        /// <summary>
        /// Opens a point-in-time reader on the index folder; later writer commits are not seen
        /// until a new reader is opened, and the caller owns and must dispose both reader and
        /// directory.
        /// </summary>
        public static IndexReader CreateReader(string dirPath)
        {

            return DirectoryReader.Open(FSDirectory.Open(dirPath));

        }

        /// <summary>
        /// Builds a writer whose sender and recipient fields are analyzed by MailAddressAnalyzer
        /// and every other field by StandardAnalyzer. A Lucene writer holds the folder's write
        /// lock, so only one may be open per index folder at a time.
        /// </summary>
        public static IndexWriter CreateWriter(string dirPath)
        {
            var wrapper = new PerFieldAnalyzerWrapper(
                     new StandardAnalyzer(LuceneVersion.LUCENE_48),

                     //analyzer per field
                     new Dictionary<string, Analyzer>
                     {
                        { MessageIndexingFields.SENDER, new MailAddressAnalyzer() },
                        { MessageIndexingFields.RECIPIENTS, new MailAddressAnalyzer() },
                        { MessageIndexingFields.CCRECIPIENTS, new MailAddressAnalyzer() },
                        { MessageIndexingFields.BCCRECIPIENTS, new MailAddressAnalyzer() }
                     });

            // The config keeps Lucene's default open mode, which creates the index when the folder
            // has none and appends otherwise.
            IndexWriterConfig indexerConfig = new IndexWriterConfig(LuceneVersion.LUCENE_48, wrapper);
            return new IndexWriter(FSDirectory.Open(dirPath), indexerConfig);
        }

        #endregion



        #region Create message docs

        /// <summary>
        /// Builds the single document for the message itself. Optional parts (subject, body,
        /// sender, times, folder, recipients) are added only when present, so a search on a missing
        /// field simply finds nothing for this message.
        /// </summary>
        public static Document CreateMessageDoc(MailReadEventArgs margs, string filePath)
        {
            var msg = margs.MailItem;
            var eml = Path.GetExtension(filePath).ToLower() == ".eml";
            
            var doc = new Document();

            doc.Add(IndexingFieldsMap.CreateField(IndexingFields.TYPE, MessageIndexingFields.TYPE_MSG_VAL));


            // Same lower-cased path as on attachment documents, which is what ties a message to
            // its attachments and lets the delete find both.
            doc.Add(IndexingFieldsMap.CreateField(IndexingFields.FILEPATH, filePath.ToLower()));

            if (string.IsNullOrEmpty(msg.EntryID))
                Console.WriteLine("EntryID NULL!");
            else
                doc.Add(IndexingFieldsMap.CreateField(MessageIndexingFields.ID, msg.EntryID));

            //---
            var field = new FieldType(TextField.TYPE_NOT_STORED)
            {
                IndexOptions = IndexOptions.DOCS_AND_FREQS_AND_POSITIONS_AND_OFFSETS,
                StoreTermVectorPositions = true,
                StoreTermVectors = true
            };

            if (msg.Subject != null)
            {
                //subject
                Field subject = new Field(MessageIndexingFields.SUBJECT, msg.Subject, field);

                doc.Add(subject);
            }
            
            //-----------
            //body
            string htmlBody = null;
            // RTF bodies are converted to HTML first and HTML bodies are used as is; both then
            // pass through Html2Txt. Any other format uses the plain text body directly.
            if (msg.BodyFormat == MailDex.Lib.PST.Messaging.BodyFormat.RTF || msg.BodyFormat == MailDex.Lib.PST.Messaging.BodyFormat.HTML)
            {
                string htmlString = null;

                if (msg.BodyFormat == MailDex.Lib.PST.Messaging.BodyFormat.RTF)
                {
                    // Blank or whitespace-only RTF is passed on unchanged and becomes an empty
                    // string at the Html2Txt step.
                    htmlString = string.IsNullOrWhiteSpace(msg.RtfBody) ? msg.RtfBody : RtfPipe.Rtf.ToHtml(msg.RtfBody);
                }
                else //HTML
                {
                    htmlString = msg.HTMLBodyDocument;
                }

                using (var html2txt = new Html2Txt())
                {
                    htmlBody = string.IsNullOrWhiteSpace(htmlString) ? string.Empty : html2txt.Convert(htmlString);
                }
            }
            else
            {
                htmlBody = msg.Body;
            }

            // Only a null plain-text body skips the field; an empty string from the HTML path
            // still adds an empty body field.
            if (htmlBody != null)
            {
                Field body = new Field(MessageIndexingFields.BODY, htmlBody, field);
                doc.Add(body);
            }
            //---

            if (msg.From != null)
            {
                doc.Add(IndexingFieldsMap.CreateField(MessageIndexingFields.SENDER, msg.From));
            }

            // DateTime.MinValue means the time is unknown and no field is written. DateTools at
            // second resolution gives a yyyyMMddHHmmss string, so string order equals time order.
            if (msg.SubmittedTime != DateTime.MinValue)
            {
                doc.Add(IndexingFieldsMap.CreateField(MessageIndexingFields.SUBMITTIME, DateTools.DateToString(msg.SubmittedTime, DateResolution.SECOND)));
            }
            
            if (msg.DeliveryTime != DateTime.MinValue)
            {
                doc.Add(IndexingFieldsMap.CreateField(MessageIndexingFields.DELIVERYTIME, DateTools.DateToString(msg.DeliveryTime, DateResolution.SECOND)));
            }

            if (msg.Folder != null)
            {
                doc.Add(IndexingFieldsMap.CreateField(MessageIndexingFields.MAILFOLDER, msg.Folder?.Path));
            }

            //recipients
            if (msg.Recipients != null)
            {
                //BCC
                foreach (var recip in msg.BCC)
                {
                    // Each recipient is one value "DisplayName|EmailAddress", for example "Ann
                    // Lee|address"; a missing display name gives a value starting with "|".
                    doc.Add(IndexingFieldsMap.CreateField(MessageIndexingFields.BCCRECIPIENTS, recip.DisplayName + "|" + recip.EmailAddress));
                }

                //CC
                foreach (var recip in msg.CC)
                {
                    doc.Add(IndexingFieldsMap.CreateField(MessageIndexingFields.CCRECIPIENTS, recip.DisplayName + "|" + recip.EmailAddress));
                }

                //TO
                foreach (var recip in msg.To)
                {
                    doc.Add(IndexingFieldsMap.CreateField(MessageIndexingFields.RECIPIENTS, recip.DisplayName + "|" + recip.EmailAddress));
                }
            }

            return doc;
        }
        #endregion /Create message docs



        /// <summary>
        /// Email message and its attachments need to be connected for easy navigation in UI. They are connected via File path
        /// </summary>
        /// <param name="margs">MailReadEventArgs of the message being read</param>
        /// <param name="filePath">file path for a file being indexed</param>
        /// <returns>List of documents to be indexed. The last one is email Message document</returns>
        public static List<Document> CreateMessageAndAttsDocuments(MailReadEventArgs margs, string filePath, out List<IndexingError> attachmentIndexingErrors)
        {
            // The message document is built first but appended after the attachment documents, so
            // callers can take the last element as the message.
            Document doc = CreateMessageDoc(margs, filePath);

            List<Document> attDocs = null; // unique per file

            // Null when the message has no attachments or every attachment failed; in that case a
            // new list is created so the result always holds at least the message.
            attDocs = CreateAttachmentDocuments(margs, filePath, out attachmentIndexingErrors);
            
            if (attDocs == null) attDocs = new List<Document>();
            attDocs.Add(doc);

            return attDocs;
        }

        /// <summary>
        /// Builds one document per attachment that is not by reference. Each attachment runs in its
        /// own try block, so a failed conversion is recorded in the error list and the loop moves
        /// on to the next one.
        /// </summary>
        static List<Document> CreateAttachmentDocuments(MailReadEventArgs margs, string filePath, out List<IndexingError> attachmentIndexingErrors)
        {
            MailDex.Lib.Messaging.Message msg = margs.MailItem;
            // Stays null unless at least one attachment fails; callers must handle null.
            attachmentIndexingErrors = null;

            List<Document> ret = null; // unique per file

            // Declared outside the loop so the outer finally can close whichever stream the
            // current iteration opened.
            MemoryStream memStream = null;
            if (msg.Attachments != null && msg.Attachments.Count > 0)
            {
                for (int i = 0; i < msg.Attachments.Count; i++)
                {
                    string fileName = null;

                    try
                    {
                        MailDex.Lib.Messaging.Attachment att = msg.Attachments[i];
                        // By-reference attachments get no document and no error entry.
                        if (att.ByRef)
                            continue; //do not index if the attachment is by reference
                        string contentID = att.ContentID;
                        fileName = att.SafeAttachmentFileName;
                        // Only the extension of this path is used for the type checks; the same
                        // path is deleted after a factory conversion.
                        string tempFilePath = Path.Combine(TempFolder.CreateFolder(), fileName);

                        string ext = Path.GetExtension(tempFilePath).ToLower();

                        // Rebuilt for every attachment: the base list plus each presentation
                        // format, given a leading dot if it lacks one.
                        List<string> allExts = new List<string>(SupportedExtensions);
                        var outFormats = HelperPowerPoint.GetInFormats();
                        foreach (var oformat in outFormats)
                        {
                            allExts.Add(oformat.StartsWith(".") ? oformat : "." + oformat);
                        }

                        string attTextValue = null;

                        // The extension is lower-cased above, so an attachment named Report.DOCX
                        // is looked up as ".docx".
                        bool isSupported = allExts.IndexOf(ext) >= 0;

                        if (isSupported)
                        {
                            // Attachment size is only the stream's starting capacity; 1024 is used
                            // when the size is zero or negative, and the stream grows as needed.
                            long ms = (att.AttachmentSize > 0) ? att.AttachmentSize : 1024;

                            // OpenXML and plain-text types are converted straight from memory; all
                            // other supported types go through the converter factory.
                            if ((DecryptOfficeAttFiles && OpenXMLConverter.ExtentionsSupported(ext)) || TextConverter.ExtentionsSupported(ext))
                            {
                                try
                                {
                                    //memory stream is faster than file stream
                                    memStream = new MemoryStream((int)ms);

                                    MailReaderManager.Instance.WriteAttachment(filePath, att, memStream);
                                    // Rewinds after writing so the converter reads from the first
                                    // byte.
                                    memStream.Position = 0;

                                    attTextValue = OpenXMLConverter.ExtentionsSupported(ext) ? OpenXMLConverter.Convert(memStream, ext) : TextConverter.Convert(memStream);
                                }
                                finally
                                {
                                    if (memStream != null)
                                    {
                                        memStream.Close();
                                        memStream.Dispose();
                                    }
                                }
                            }
                            else
                            {
                                // Factory keys are lower case without the dot, so ".pptx" becomes
                                // "pptx".
                                string outExt = ext.Trim('.').ToLower();
                                using (var converter = cf.GetConverter(outExt, "txt"))
                                {
                                    if (converter != null)
                                    {
                                        IConvData iconvData = null;
                                        using (memStream = new MemoryStream((int)ms))
                                        {
                                            MailReaderManager.Instance.WriteAttachment(margs.MailFilePath, att, memStream);
                                            using (IConvData data = ConvData.CreateFromBytes(memStream.ToArray()))
                                            {
                                                try
                                                {
                                                    // The second argument passed to the converter is the
                                                    // current time plus one hour.
                                                    iconvData = converter.Convert(data, DateTime.Now.AddHours(1));
                                                    if (iconvData != null)
                                                    {
                                                        // With the Handled flag set the text comes from the
                                                        // result stream; without it the text is in the file
                                                        // named by FileName, which is deleted after reading.
                                                        if ((iconvData.Status & ConvStatus.Handled) == ConvStatus.Handled) //Is file data handled directly
                                                        {
                                                            using (StreamReader sr = new StreamReader(iconvData.Stream))
                                                            {
                                                                attTextValue = sr.ReadToEnd();
                                                                sr.Close();
                                                            }
                                                        }
                                                        else
                                                        {
                                                            using (StreamReader sr = new StreamReader(iconvData.FileName))
                                                            {
                                                                attTextValue = sr.ReadToEnd();
                                                                sr.Close();
                                                            }
                                                        }

                                                        new FileInfo(tempFilePath).Delete();
                                                        if ((iconvData.Status & ConvStatus.Handled) != ConvStatus.Handled) //Is file data not handled directly
                                                            new FileInfo(iconvData.FileName).Delete();
                                                    }
                                                    else
                                                    {
                                                        // A null result counts as a failure: the throw lands
                                                        // in the catch below and becomes an IndexingError.
                                                        throw new Exception(string.Format(Localizer.Conversion_of__0__to_text_failed_, fileName));
                                                    }


                                                }
                                                finally
                                                {
                                                    if (iconvData != null)
                                                        iconvData.Dispose();
                                                }
                                            }
                                        }
                                    }

                                }
                            }
                        }

                        //if isSupported attachment value gets converted to text
                        var attDoc = new Document();

                        // Created for every supported or unsupported attachment that gets this
                        // far, so it can still be found by name when no text was extracted.
                        attDoc.Add(IndexingFieldsMap.CreateField(IndexingFields.FILEPATH, filePath.ToLower()));

                        attDoc.Add(IndexingFieldsMap.CreateField(IndexingFields.TYPE, AttachmentIndexingFields.TYPE_ATT_VAL));

                        if (string.IsNullOrWhiteSpace(msg.EntryID))
                            Console.WriteLine("EntryID NULL!");
                        else
                            attDoc.Add(IndexingFieldsMap.CreateField(AttachmentIndexingFields.ENTRYID, msg.EntryID));

                        // Content is lower-cased and added only when the extracted text is not
                        // blank.
                        if (!string.IsNullOrWhiteSpace(attTextValue))
                            attDoc.Add(IndexingFieldsMap.CreateField(AttachmentIndexingFields.CONTENT, attTextValue?.ToLower()));

                        attDoc.Add(IndexingFieldsMap.CreateField(AttachmentIndexingFields.FILE_NAME, fileName.ToLower()));
                        // The content ID is added only when present.
                        if (!string.IsNullOrWhiteSpace(contentID)) attDoc.Add(IndexingFieldsMap.CreateField(AttachmentIndexingFields.CID, contentID));

                        if (ret == null) ret = new List<Document>();
                        ret.Add(attDoc);
                    }
                    catch (Exception x)
                    {
                        // Records the attachment name, message ID, subject and exception text,
                        // logs the error, and continues with the next attachment.
                        if (attachmentIndexingErrors == null) attachmentIndexingErrors = new List<Indexing.Resources.IndexingError>();
                        attachmentIndexingErrors.Add(new IndexingError {
                            AttachmentName = fileName, ErrorMessage = Localizer.Error_converting_attachment_to_text_, MessageID = msg.EntryID, OriginalExceptionMessage = x.Message, Subject = msg.Subject});
                        log.Error($"Error converting attachemnt to text: {fileName}, email message EntryID:{msg.EntryID}, subject:{msg.Subject}", x);
                        
                        continue;
                    }
                    finally
                    {
                        // Runs on every iteration, including the skip for by-reference attachments
                        // and after an error.
                        if (memStream != null)
                        {
                            memStream.Close();
                            memStream.Dispose();
                        }
                    }

                }
            }

            // Null when no attachment produced a document.
            return ret;
        }

        
    }
}
