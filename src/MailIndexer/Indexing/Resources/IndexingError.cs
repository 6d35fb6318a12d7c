/*
 * Records one failure met while indexing a file: the message and attachment it concerns, a display
 * message and the underlying exception text. FileResource keeps a list of these and persists them
 * through its data contract.
 */
using System;
using System.Runtime.Serialization;

namespace MailIndexer.Indexing.Resources
{
    [Serializable]
    [DataContract(IsReference = true)]
    public class IndexingError
    {
        [DataMember]
        public string MessageID { get; set; }

        [DataMember]
        public string AttachmentName { get; set; }

        [DataMember]
        public string Subject { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public string OriginalExceptionMessage { get; set; }

        [DataMember]
        public bool IsMailItemReadError { get; set; }
    }
}
