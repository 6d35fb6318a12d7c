/*
 * The message store of a PST/OST file (node 0x21); its record key is the provider id that every
 * entry id of the file carries.
 */
using Catalog;
using MailDex.Lib.PST.LTP.Structs;
using MailDex.Lib.PST.Messaging;

namespace MailDex.Lib.PST.LTP
{
    internal class MessageStore : MessagingObject
    {
        [MapiProperty(PropertyID.PidTagRecordKey, ItemState.Locked)]
        internal byte[] RecordKey => Properties != null && Properties.TryGetValue(PropertyID.PidTagRecordKey, out object key) ? key as byte[] : null;
    }
}
