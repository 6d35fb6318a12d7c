/*
 * One <email> element of an OLM archive's message XML, with the OPF* members the OLM reader reads:
 * text elements carry their value as element text, addresses and attachments carry theirs as
 * attributes. Also the body-type and attach-method codes the reader stores on the model.
 */
namespace MailDex.Lib.OLM
{
    using System;
    using System.Xml.Serialization;

    [Serializable]
    [XmlType(AnonymousType = true)]
    public class emailsEmail
    {
        public emailsEmailText OPFMessageCopySubject { get; set; }

        public emailsEmailText OPFMessageCopyBody { get; set; }

        public emailsEmailText OPFMessageCopyHTMLBody { get; set; }

        public emailsEmailDate OPFMessageCopySentTime { get; set; }

        public emailsEmailDate OPFMessageCopyReceivedTime { get; set; }

        public emailsEmailText OPFMessageGetIsRead { get; set; }

        public emailsEmailAddresses OPFMessageCopyFromAddresses { get; set; }

        public emailsEmailAddresses OPFMessageCopyToAddresses { get; set; }

        public emailsEmailAddresses OPFMessageCopyCCAddresses { get; set; }

        public emailsEmailAddresses OPFMessageCopyBCCAddresses { get; set; }

        public emailsEmailAttachmentList OPFMessageCopyAttachmentList { get; set; }
    }

    [Serializable]
    public class emailsEmailText
    {
        [XmlText]
        public string Value { get; set; }
    }

    [Serializable]
    public class emailsEmailDate
    {
        [XmlText(DataType = "dateTime")]
        public DateTime Value { get; set; }
    }

    [Serializable]
    public class emailsEmailAddresses
    {
        [XmlElement("emailAddress")]
        public emailsEmailAddress[] emailAddress { get; set; }
    }

    [Serializable]
    public class emailsEmailAddress
    {
        [XmlAttribute]
        public string OPFContactEmailAddressAddress { get; set; }

        [XmlAttribute]
        public string OPFContactEmailAddressName { get; set; }

        [XmlAttribute]
        public string OPFContactEmailAddressType { get; set; }
    }

    [Serializable]
    public class emailsEmailAttachmentList
    {
        [XmlElement("messageAttachment")]
        public emailsEmailAttachment[] messageAttachment { get; set; }
    }

    [Serializable]
    public class emailsEmailAttachment
    {
        [XmlAttribute]
        public string OPFAttachmentURL { get; set; }

        [XmlAttribute]
        public string OPFAttachmentName { get; set; }

        [XmlAttribute]
        public string OPFAttachmentContentExtension { get; set; }

        [XmlAttribute]
        public string OPFAttachmentContentFileSize { get; set; }

        [XmlAttribute]
        public string OPFAttachmentContentID { get; set; }
    }

    /// <summary>Body type codes, as PidTagNativeBody numbers them.</summary>
    internal static class BodyType
    {
        internal const int Unknown = 0;
        internal const int BodyText = 1;
        internal const int BodyHtml = 3;
    }

    /// <summary>Attach method codes, as PidTagAttachMethod numbers them.</summary>
    internal static class AttachmentMethod
    {
        internal const int IByValue = 1;
    }
}
