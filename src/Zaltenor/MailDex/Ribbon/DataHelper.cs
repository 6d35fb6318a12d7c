/*
 * Reads the bundled MailDex.Data.xml through DataSet and keeps the results in static fields,
 * loaded on first access and reused for the life of the process. Messages turns each row of the
 * "Mail Messages" table into a Message and always appends an announcement. Contacts pairs each row
 * of the contacts relation with its parent message row. RandomContactSampler draws a fixed number
 * of distinct valid contacts from a fresh read of the same file.
 */
using System.IO;
using System.Collections.Generic;
using System;

using DevExpress.Utils;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using log4net;

namespace Zaltenor.MailDex.Ribbon
{
    /// <summary>
    /// Utilities for the open xml storage 
    /// </summary>
    public class DataHelper
    {
        internal static string[] columnNames;
        private static DataTable _messageTable;
        private static DataTable _contactTable;
        internal static bool isDirty = false;
        internal static bool isReady = true;
        static List<Message> _messages = null;
        static List<Contact> _contacts = null;
        internal static DateTime lastLoadTime = DateTime.Now;
        internal static DateTime lastLoadDay = DateTime.Today;

        internal static DataTable LoadSyncTable()
        {
            // Records the first row's CreatedTime as the last load time. An empty or missing table
            // leaves the previous value unchanged.
            DataTable dataTable = GetTable("Mail Messages");
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                lastLoadTime = (DateTime)dataTable.Rows[0]["CreatedTime"];
            }
            return dataTable;
        }

        /// <summary>
        /// Get a list of all messages found in the application path
        /// </summary>
        /// <returns>The list</returns>
        public static List<Message> Messages
        {
            get
            {
                try
                {
                    // The list is built once, and later reads return the same list, including any
                    // changes callers have made to it.
                    if (_messages == null)
                    {
                        _messages = new List<Message>();
                        DataTable dataTable = LoadSyncTable();
                        if (dataTable != null)
                        {
                            foreach (DataRow dataRow in dataTable.Rows)
                            {
                                _messages.Add(new Message(dataRow));
                            }
                        }
                        // The announcement is added after all stored messages, so it is always the
                        // last entry.
                        _messages.Add(GetAnnouncement());
                    }
                }
                catch (Exception xc)
                {
                    // Any failure, such as an unreadable file or a bad CreatedTime value, is shown
                    // to the user. Whatever was loaded is then replaced with a list that holds
                    // only the announcement.
                    XtraMessageBox.Show(xc.Message, xc.Source);
                    _messages = new List<Message>();
                    // At least show the user the announcement
                    _messages.Add(GetAnnouncement());
                }
                return _messages;
            }
        }

        /// <summary>
        /// Get a list of all contacts found in the application path
        /// </summary>
        /// <returns>The list</returns>
        public static List<Contact> Contacts
        {
            get
            {
                // Unlike Messages, read errors here are not caught and reach the caller. The list
                // is cached only after a successful read.
                if (_contacts == null)
                {
                    _contacts = ReadContacts();
                }
                return _contacts;
            }
        }

        internal static List<Contact> ReadContacts()
        {
            List<Contact> contacts = new List<Contact>();

            DataSet dataSet = new DataSet();
            // When no file is found, the method returns an empty list rather than an error.
            string path = FilesHelper.FindingFileName(Application.StartupPath, "MailDex.Data.xml", false);
            if (string.IsNullOrEmpty(path))
            {
                return contacts;
            }
            dataSet.ReadXml(path);
            DataTable contactTable = dataSet.Relations["Mail Messages Contacts"].ChildTable;
            for (int i = 0; i < contactTable.Rows.Count; i++)
            {
                // Each contact row is passed together with its parent row through the same
                // relation, so a contact can draw on the message it belongs to.
                contacts.Add(new Contact(contactTable.Rows[i], contactTable.Rows[i].GetParentRow("Mail Messages Contacts")));
            }
            return contacts;
        }

        private static Message GetAnnouncement()
        {
            return new Message()
            {
                Subject = Licensing.Resources2.TextResource2(),
                Text = StringResources.Get("Announcement1"),
                Priority = 2,
                From = Licensing.Resources2.TextResource1(),
                MailFolder = MailFolder.Announcements
            };
        }

        internal static DataTable GetMessageTable()
        {
            if (_messageTable == null)
            {
                _messageTable = GetTable("Mail Messages");
            }
            return _messageTable;
        }

        internal static DataTable GetContactTable()
        {
            if (_contactTable == null)
            {
                _contactTable = GetTable("Contacts");
            }
            return _contactTable;
        }

        /// <summary>
        /// Reads the whole file again on every call, which the table and list caches avoid
        /// repeating. Returns null when no file is found or the table name is absent.
        /// </summary>
        private static DataTable GetTable(string tableName)
        {
            DataSet dataSet = new DataSet();
            string seed = FilesHelper.FindingFileName(System.Windows.Forms.Application.StartupPath, "MailDex.Data.xml");
            if (seed != string.Empty)
            {
                FileInfo fileInfo = new System.IO.FileInfo(seed);
                dataSet.ReadXml(fileInfo.FullName);
                return dataSet.Tables[tableName];
            }
            return null;
        }

    }
}

namespace Licensing
{
    using System;
    using System.Collections.Generic;
    using Zaltenor.MailDex.Ribbon;

    /// <summary>
    /// Picks a random sample of valid contacts from the data file
    /// </summary>
    internal class RandomContactSampler
    {
        public static int SampleSize = 10;
        static List<Contact> _contacts;
        static Random _ran = new Random();

        internal static List<Contact> GetRandomContacts()
        {
            // The sample is drawn once, and later calls return the same list.
            if (_contacts == null) // new set of contacts  
            {
                _contacts = new List<Contact>();
                List<Contact> seedContacts = DataHelper.ReadContacts();
                // Sampling runs only when there are more contacts than SampleSize; otherwise the
                // cached list stays empty.
                if (seedContacts.Count > SampleSize)
                {
                    // load only the contacts necessary
                    while (_contacts.Count < SampleSize)
                    {
                        // Draws random indices until SampleSize contacts are collected, retrying
                        // rejected draws. For example, with SampleSize 10 and 50 contacts it keeps
                        // drawing until 10 are accepted.
                        Contact contact = GetFilteredItem(_ran.Next(seedContacts.Count - 1), _contacts, seedContacts);
                        if (contact != null)
                        {
                            _contacts.Add(contact);
                        }
                    }
                }
            }
            return _contacts;
        }

        private static Contact GetFilteredItem(int index, List<Contact> contacts, List<Contact> allContacts)
        {
            Contact c1 = allContacts[index];
            if (!c1.IsValid()) // filters contacts without firstname, lastname or email.
            {
                return null;
            }
            foreach (Contact c2 in contacts)
            {
                // Duplicates are detected by reference, which works because every candidate comes
                // from the same list, read once.
                if ((object)c2 == (object)c1)
                {
                    return null;
                }
            }
            return c1;
        }
    }

}
