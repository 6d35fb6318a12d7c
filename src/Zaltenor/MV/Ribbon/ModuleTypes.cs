using System;
using System.Collections;
using Zaltenor.Mail;

namespace Zaltenor.MV.Ribbon
{
    /// <summary>
    /// The kind of mail a module's list holds; the reply and forward buttons stay enabled only for
    /// Inbox (MainForm2.SetInboxItemsEnabled).
    /// </summary>
    public enum MailType
    {
        Inbox
    }

    /// <summary>
    /// The follow-up flags of the six flag buttons; each button's Tag holds one of them.
    /// </summary>
    public enum FlagStatus
    {
        Today,
        Tomorrow,
        ThisWeek,
        NextWeek,
        NoDate,
        Custom
    }

    /// <summary>
    /// A zoom request; Value is a percentage, 150 meaning a factor of 1.5.
    /// </summary>
    public class ZoomEventArgs : EventArgs
    {
        public ZoomEventArgs(int value)
        {
            Value = value;
        }

        public int Value { get; private set; }
    }

    /// <summary>
    /// The data behind a module changed: the kind of mail and the new list.
    /// </summary>
    public class DataSourceChangedEventArgs : EventArgs
    {
        public DataSourceChangedEventArgs(MailType type, IList list)
        {
            Type = type;
            List = list;
        }

        public MailType Type { get; private set; }

        public IList List { get; private set; }
    }

    /// <summary>
    /// A mail of the list was chosen (focused) or asked to be opened; Mail is null when the list
    /// has no focused row.
    /// </summary>
    public class MailListChoseArgs : EventArgs
    {
        public MailListChoseArgs(MailHeader mail)
        {
            Mail = mail;
        }

        public MailHeader Mail { get; private set; }
    }

    /// <summary>
    /// The user asked to delete the selected mails of the list.
    /// </summary>
    public class MailListDeleteArgs : EventArgs
    {
        public MailListDeleteArgs(bool useRecycleBin)
        {
            UseRecycleBin = useRecycleBin;
        }

        public bool UseRecycleBin { get; private set; }
    }

    /// <summary>
    /// What the mail list shows: nothing yet, no results, search results (all or the first
    /// DisplayResultsLimit), or a listing (all or limited).
    /// </summary>
    public enum ResultsDisplayMode
    {
        None,
        NoResults,
        Results,
        ResultsLimited,
        All,
        AllLimited
    }

    /// <summary>
    /// The state of a folder or file enumeration that fills the mail list.
    /// </summary>
    public enum IdentifyingMailsMessageCase
    {
        EnumerationInProgress,
        TotalObtained
    }
}
