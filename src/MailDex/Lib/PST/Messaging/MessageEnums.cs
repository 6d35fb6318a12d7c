/*
 * The value sets of the message model. The numbers are those of the mail properties they come from
 * (PidTagNativeBody, PidTagAttachMethod, PidTagRecipientType, PidTagMessageFlags); members that
 * share a value are the names different callers use for the same thing.
 */
namespace MailDex.Lib.PST.Messaging
{
    public enum BodyFormat
    {
        Undefined = 0,
        Unspecified = Undefined,
        NotInit = Undefined,
        Plain = 1,
        Text = Plain,
        PlainText = Plain,
        RTF = 2,
        Rtf = RTF,
        HTML = 3,
        Html = HTML
    }

    public enum AttachMethod
    {
        ATTACH_NO_ATTACHMENT = 0,
        ATTACH_BY_VALUE = 1,
        ByValue = ATTACH_BY_VALUE,
        AttachByValue = ATTACH_BY_VALUE,
        ATTACH_BY_REFERENCE = 2,
        ATTACH_BY_REF_RESOLVE = 3,
        ATTACH_BY_REF_ONLY = 4,
        ByReferenceOnly = ATTACH_BY_REF_ONLY,
        ATTACH_EMBEDDED_MSG = 5,
        EmbeddedMessage = ATTACH_EMBEDDED_MSG,
        EmbeddedMAPIObject = ATTACH_EMBEDDED_MSG,
        ATTACH_OLE = 6,
        OLE = ATTACH_OLE
    }

    public enum RecipientType
    {
        PrimaryRecipient = 1,
        To = PrimaryRecipient,
        mapiTo = PrimaryRecipient,
        Cc = 2,
        mapiCc = Cc,
        Bcc = 3,
        mapiBcc = Bcc
    }

    /// <summary>Bits of Message.MessageFlags (an int).</summary>
    public static class MessageFlags
    {
        public const int Read = 0x01;
        public const int HasAttachments = 0x10;
        public const int Attachments = HasAttachments;
    }
}
