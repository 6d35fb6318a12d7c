/*
 * Holds the description of one indexed mail message: its entry ID, file path, sender, three
 * recipient arrays, optional sent and received dates, and a list of attachment descriptions. Every
 * property is a plain get/set pair over a private field, so nothing is validated and arrays and
 * lists are handed out by reference. The attachment list starts as null and is created only when
 * AddAttachment adds the first attachment or a caller assigns a list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.ViewInfo;
using DevExpress.XtraTreeList.ViewInfo.Internal;
using DevExpress.XtraTreeList.Handler;
using DevExpress.Utils.Drawing;
using DevExpress.Utils;
using DevExpress.XtraBars;

using MailIndexer.TreeListLinkHelper;


namespace MailIndexer.Search
{
    public class MailDescriptor
    {
        #region Members

        /// <summary>
        /// Gets or sets the entry ID.
        /// </summary>
        /// <value></value>
        public string EntryID
        {
            get { return entryID; }
            set { entryID = value; }
        }
        /// <summary>
        /// Gets or sets the file path.
        /// </summary>
        /// <value></value>
        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; }
        }
        /// <summary>
        /// Gets or sets the sender.
        /// </summary>
        /// <value></value>
        public string Sender
        {
            get { return sender; }
            set { sender = value; }
        }
        /// <summary>
        /// Gets or sets the recipients.
        /// </summary>
        /// <value></value>
        public string[] Recipients
        {
            // Returns the stored array itself, so a caller that changes an element changes this
            // descriptor too; the value may be null.
            get { return recipients; }
            set { recipients = value; }
        }
        /// <summary>
        /// Gets or sets the CC recipients.
        /// </summary>
        /// <value></value>
        public string[] CCRecipients
        {
            get { return ccRecipients; }
            set { ccRecipients = value; }
        }
        /// <summary>
        /// Gets or sets the BCC recipients.
        /// </summary>
        /// <value></value>
        public string[] BCCRecipients
        {
            get { return bccRecipients; }
            set { bccRecipients = value; }
        }
        /// <summary>
        /// Gets or sets the date sent.
        /// </summary>
        /// <value></value>
        public DateTime? DateSent
        {
            // Null means no sent date was set; no default DateTime is put in its place.
            get { return dateSent; }
            set { dateSent = value; }
        }
        /// <summary>
        /// Gets or sets the date received.
        /// </summary>
        /// <value></value>
        public DateTime? DateReceived
        {
            get { return dateReceived; }
            set { dateReceived = value; }
        }
        /// <summary>
        /// Gets or sets the attachments.
        /// </summary>
        /// <value></value>
        public List<AttachmentDescriptor> Attachments
        {
            // Stays null until an attachment is added or a list is assigned, so readers must check
            // for null before enumerating.
            get { return attachments; }
            set { attachments = value; }
        }
        #endregion Members

        #region Members

        string entryID;
        string filePath;
        string sender;
        string[] recipients;
        string[] ccRecipients;
        string[] bccRecipients;
        DateTime? dateSent;
        DateTime? dateReceived;
        List<AttachmentDescriptor> attachments;

        #endregion Members

        /// <summary>
        /// Adds the specified attachment.
        /// </summary>
        /// <param name="attachment">The attachment.</param>
        public void AddAttachment(AttachmentDescriptor attachment)
        {
            // Creates the list on first use only; a list assigned earlier through the property is
            // kept and appended to.
            if (Attachments == null)
                Attachments = new List<AttachmentDescriptor>();

            // Null entries and duplicates are added as given, because nothing here checks for
            // them.
            Attachments.Add(attachment);
        }
    }

    /// <summary>
    /// Declares no members, so an instance records only that an attachment exists through its place
    /// in the list.
    /// </summary>
    public class AttachmentDescriptor
    {
    }
}
