/*
 * Zaltenor.Mail.Controls: the "header" and "link" boxes of the mail properties window, each a
 * two-column list of field names and values.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Zaltenor.Mail.Controls
{
    /// <summary>
    /// Base class of both boxes: a list with no column header, name in the 110 px column and value
    /// in the 400 px column, filled by subclasses through Row.
    /// </summary>
    public class InfoListControl : UserControl
    {
        protected readonly ListView List = new ListView();

        public InfoListControl()
        {
            List.Dock = DockStyle.Fill;
            List.View = View.Details;
            List.HeaderStyle = ColumnHeaderStyle.None;
            List.FullRowSelect = true;
            List.Columns.Add(string.Empty, 110);
            List.Columns.Add(string.Empty, 400);
            Controls.Add(List);
        }

        protected void Row(string name, string value)
        {
            // A null value becomes an empty cell, so a missing field still gets its row.
            List.Items.Add(new ListViewItem(new[] { name, value ?? string.Empty }));
        }
    }

    /// <summary>
    /// Shows a MailHeader's fields, with dates in the given format or, when none is given,
    /// Zaltenor.Toys.Context.DateFormat.
    /// </summary>
    public class HeaderInfoControl : InfoListControl
    {
        private readonly string _dateFormat;
        private MailHeader _header;

        public HeaderInfoControl() : this(null) { }

        public HeaderInfoControl(string dateFormat)
        {
            _dateFormat = dateFormat;
        }

        public MailHeader Header
        {
            get { return _header; }
            set
            {
                _header = value;
                // The list is cleared before the null check, so assigning null empties the box.
                List.Items.Clear();
                if (value == null)
                    return;
                // The format is chosen on each assignment, so a change to Context.DateFormat shows
                // only after Header is set again.
                string format = string.IsNullOrEmpty(_dateFormat) ? Zaltenor.Toys.Context.DateFormat : _dateFormat;
                Row(Localizer.MailHeader_From, value.From == null ? null : value.From.ToString());
                Row(Localizer.MailHeader_To, value.To == null ? null : value.To.ToString());
                Row(Localizer.MailHeader_Cc, value.CC == null ? null : value.CC.ToString());
                Row(Localizer.MailHeader_Bcc, value.BCC == null ? null : value.BCC.ToString());
                Row(Localizer.MailHeader_Subject, value.Subject);
                // A header with no submit time gets an empty sent row rather than a default date.
                Row(Localizer.MailHeader_SentTime, value.HasSubmitTime ? value.SubmitTime.ToString(format) : null);
                Row(Localizer.MailHeader_ReceivedTime, value.HasDeliveryTime ? value.DeliveryTime.ToString(format) : null);
                // Size always gets a row, even when it is zero: 0 gives "0 KB".
                Row(Localizer.MailHeader_Size, value.SizeKB + " KB");
            }
        }
    }

    public class LinkInfoControl : InfoListControl
    {
        private MailLink _link;

        public MailLink Link
        {
            get { return _link; }
            set
            {
                _link = value;
                List.Items.Clear();
                if (value == null)
                    return;
                Row(Localizer.MailLink_File, value.Filename);
                Row(Localizer.MailLink_Format, value.SourceFormat.ToString());
                // Only a link that is also a MailHeader has a folder path inside its container;
                // other links show three rows.
                var header = value as MailHeader;
                if (header != null)
                    Row(Localizer.MailLink_Folder, header.InternalPath);
                Row(Localizer.MailLink_EntryId, value.EntryId);
            }
        }
    }
}
