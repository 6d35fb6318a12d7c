/*
 * The value of an attachment's data property when the attachment is a message: the id of the
 * subnode that holds the message's properties (MS-PST PtypObject).
 */
using Interop;

namespace MailDex.Lib.PST.Messaging
{
    internal class EmbeddedMessage
    {
        private readonly AttachDataObject nodeId;

        internal EmbeddedMessage(AttachDataObject nodeId)
        {
            this.nodeId = nodeId;
        }

        internal AttachDataObject GetNodeId() => nodeId;
    }
}
