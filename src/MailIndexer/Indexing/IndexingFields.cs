/*
 * Defines the Lucene field names used for message and attachment documents, together with a map
 * saying whether each field is analyzed (tokenized for full-text search) and whether its value is
 * stored for retrieval. CreateField looks a name up in that map and builds the matching field: a
 * TextField when the field is analyzed, otherwise a StringField that is indexed as one exact
 * value. Every field passed to CreateField must have an entry in the map.
 */
using System.Collections.Generic;
using Lucene.Net.Documents;

namespace MailIndexer.Indexing
{
    public class IndexingFields
    {
        /// <summary>
        /// The type field holds TYPE_MSG_VAL or TYPE_ATT_VAL, which tells message documents apart
        /// from attachment documents.
        /// </summary>
        public static readonly string TYPE = "type";
        public static readonly string FILEPATH = "file_path";
    }

    public class MessageIndexingFields
    {
        public static readonly string ANY = "any";
        public static readonly string ID = "message_id";
        public static readonly string SUBJECT = "subject";
        public static readonly string BODY = "body";
        public static readonly string SENDER = "sender";
        public static readonly string SUBMITTIME = "submit_time";
        public static readonly string DELIVERYTIME = "delivery_time";
        public static readonly string RECIPIENTS = "recipients";
        public static readonly string CCRECIPIENTS = "cc_recipients";
        public static readonly string BCCRECIPIENTS = "bcc_recipients";
        public static readonly string MAILFOLDER = "mail_folder";
        /// <summary>
        /// This is a value for the type field rather than a field name, so it has no entry in the
        /// map.
        /// </summary>
        public static readonly string TYPE_MSG_VAL = "message";
        /// <summary>
        /// Names of the Project properties that lists of projects show and return.
        /// </summary>
        public static readonly string PROJECTNAME = nameof(ProjectManagement.Project.ProjectName);
        public static readonly string PROJECTUID = nameof(ProjectManagement.Project.Uid);
    }

    public class AttachmentIndexingFields
    {
        public static readonly string ENTRYID = "item_id";
        public static readonly string CID = "attachment_id";
        public static readonly string CONTENT = "att_content";
        public static readonly string FILE_NAME = "file_name";
        /// <summary>
        /// This is a value for the type field rather than a field name, so it has no entry in the
        /// map.
        /// </summary>
        public static readonly string TYPE_ATT_VAL = "attachment";
    }
    public static class IndexingFieldsMap
    {
        public static IndexingFieldProps Get(string s)
        {
            // A name missing from the map throws KeyNotFoundException.
            return _map[s];
        }

        public static Field CreateField(string name, string value)
        {
            IndexingFieldProps temp = Get(name);
            // For example, "subject" is analyzed but not stored and becomes a TextField with
            // Store.NO, so it can be searched but not read back. "file_path" is stored but not
            // analyzed and becomes a StringField that matches only the whole path.
            if (temp.Analyzed)
            {
                return new TextField(name, value, temp.Stored ? Field.Store.YES : Field.Store.NO);
            }
            else
            {
                return new StringField(name, value, temp.Stored ? Field.Store.YES : Field.Store.NO);
            }
        }
        /// <summary>
        /// Each entry takes analyzed first and stored second. Body, subject and attachment content
        /// are searchable but not stored, while the identifiers, times and folder are stored as
        /// exact values.
        /// </summary>
        public static Dictionary<string, IndexingFieldProps> _map = new Dictionary<string, IndexingFieldProps>()
        {
            { MessageIndexingFields.ANY, new IndexingFieldProps(true, true) },
            { IndexingFields.FILEPATH, new IndexingFieldProps(false, true) },
            { MessageIndexingFields.ID, new IndexingFieldProps(false, true) },
            { MessageIndexingFields.SUBJECT, new IndexingFieldProps(true, false) },
            { MessageIndexingFields.BODY, new IndexingFieldProps(true, false) },
            { MessageIndexingFields.SENDER, new IndexingFieldProps(true, true) },
            { MessageIndexingFields.SUBMITTIME, new IndexingFieldProps(false, true) },
            { MessageIndexingFields.DELIVERYTIME, new IndexingFieldProps(false, true) },
            { MessageIndexingFields.RECIPIENTS, new IndexingFieldProps(true, true) },
            { MessageIndexingFields.CCRECIPIENTS, new IndexingFieldProps(true, true) },
            { MessageIndexingFields.BCCRECIPIENTS, new IndexingFieldProps(true, true) },
            { MessageIndexingFields.MAILFOLDER, new IndexingFieldProps(false, true) },
            { IndexingFields.TYPE, new IndexingFieldProps(false, true) },
            { AttachmentIndexingFields.ENTRYID, new IndexingFieldProps(false, true) },
            { AttachmentIndexingFields.CID, new IndexingFieldProps(false, true) },
            { AttachmentIndexingFields.CONTENT, new IndexingFieldProps(true, false) },
            { AttachmentIndexingFields.FILE_NAME, new IndexingFieldProps(true, true) }
        };
    }

    public class IndexingFieldProps
    {
        private bool _analyzed;

        public bool Analyzed
        {
            get { return _analyzed; }
            set { _analyzed = value; }
        }
        private bool _stored;

        public bool Stored
        {
            get { return _stored; }
            set { _stored = value; }
        }

        /// <summary>
        /// The parameter order is analyzed, then stored, which is the order the map entries use.
        /// </summary>
        public IndexingFieldProps(bool analyzed, bool stored)
        {
            Analyzed = analyzed;
            Stored = stored;
        }
    }
}
