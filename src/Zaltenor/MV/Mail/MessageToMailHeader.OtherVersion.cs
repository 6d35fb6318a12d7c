/*
 * Turns a library Message into a MailHeader for the viewer. It copies the scalar fields, derives
 * the source format from the file extension, and builds recipient lists. The original message is
 * kept in Tag, which MailHTMLFormatter later casts back to read HasErrors.
 */
using System;
using MailDex.Lib.Messaging;
using Zaltenor.Mail;
using System.IO;

namespace Zaltenor.MV.Mail
{
  /// <summary>
  /// MessageToMailHeader
  /// </summary>
  public static class MessageToMailHeader
  {
    /// <summary>
    /// wrap
    /// </summary>
    public static MailHeader Wrap(Message msg, String filePath)
    {
      // create local header
      MailHeader mh = new MailHeader(AppContext.DateFormat);
      mh.EntryId = msg.EntryID;
      mh.Subject = msg.Subject;
      mh.SubmitTime = msg.SubmittedTime;
      mh.HasAttachments = msg.HasAttachments;
      // From stays null only when both the name and the SMTP address are empty. Otherwise it is
      // stored as an Exchange-type address.
      mh.From = (String.IsNullOrEmpty(msg.FromName) && String.IsNullOrEmpty(msg.FromSMTPAddress) ? null : new MailAddress(msg.FromName, msg.FromSMTPAddress, MailAddressType.Exchange));
      mh.DeliveryTime = msg.DeliveryTime;
      // For example, "box.pst" gives "PST". An extension with no matching MailFileFormat member
      // makes Enum.Parse throw ArgumentException.
      mh.SourceFormat = (MailFileFormat)Enum.Parse(typeof(MailFileFormat), Path.GetExtension(filePath).Trim(new char[] { '.' }).ToUpper());
      mh.SourcePath = filePath;
      mh.Size = msg.Size;
      mh.SizeKB = msg.SizeKB;
      mh.Tag = msg;
      mh.InternalPath = msg.Folder.Path;
      // A missing or empty recipient list leaves the header's To unset rather than empty. CC and
      // BCC below follow the same rule.
      if (msg.To != null && msg.To.Count > 0)
      {
        MailAddresses rcpt = new MailAddresses();
        foreach (Recipient rec in msg.To)
        {
          // Recipients whose address type equals the SMTP constant take SmtpAddress and the Smtp
          // type. All others take EmailAddress and the Exchange type.
          rcpt.Add(new MailAddress(rec.DisplayName,
            (rec.AddressType == Localizer.MessageToMailHeader_SMTP ? rec.SmtpAddress : rec.EmailAddress),
            (rec.AddressType == Localizer.MessageToMailHeader_SMTP ? MailAddressType.Smtp : MailAddressType.Exchange)));
        }
        mh.To = rcpt;
      }
      if (msg.CC != null && msg.CC.Count > 0)
      {
        MailAddresses rcpt = new MailAddresses();
        foreach (Recipient rec in msg.CC)
        {
          rcpt.Add(new MailAddress(rec.DisplayName,
            (rec.AddressType == Localizer.MessageToMailHeader_SMTP ? rec.SmtpAddress : rec.EmailAddress),
            (rec.AddressType == Localizer.MessageToMailHeader_SMTP ? MailAddressType.Smtp : MailAddressType.Exchange)));
        }
        mh.CC = rcpt;
      }
      if (msg.BCC != null && msg.BCC.Count > 0)
      {
        MailAddresses rcpt = new MailAddresses();
        foreach (Recipient rec in msg.BCC)
        {
          rcpt.Add(new MailAddress(rec.DisplayName,
            (rec.AddressType == Localizer.MessageToMailHeader_SMTP ? rec.SmtpAddress : rec.EmailAddress),
            (rec.AddressType == Localizer.MessageToMailHeader_SMTP ? MailAddressType.Smtp : MailAddressType.Exchange)));
        }
        mh.BCC = rcpt;
      }
      return mh;
    }
  }
}
