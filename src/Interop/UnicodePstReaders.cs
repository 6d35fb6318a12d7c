/*
 * The readers of Unicode PST/OST files (Outlook 2003 and later) and of Unicode files with 4K
 * pages and 64K blocks, beside AnsiPstReader; they differ from it only in the record layouts.
 */
namespace Interop
{
    internal class UnicodePstReader : MailDex.Formats.PstReaderBase<MailDex.Lib.PST.NDB.Structs.HeaderUnicode, PropertyMapping.UnicodePage, PropertyMapping.UnicodeNbtEntry, PropertyMapping.UnicodeBbtEntry, PropertyMapping.UnicodeBtEntry, PropertyMapping.UnicodeBid, PropertyMapping.UnicodeSlEntry, PropertyMapping.UnicodeSiEntry, SubHeader, PropertyMapping.UnicodeTableRow>
    {
        internal UnicodePstReader(System.IO.Stream stream) : base(stream, 8192) { }
    }

    internal class FourKPstReader : MailDex.Formats.PstReaderBase<MailDex.Lib.PST.NDB.Structs.HeaderUnicode, PropertyMapping.FourKBTreePage, PropertyMapping.UnicodeNbtEntry, PropertyMapping.FourKBbtEntry, PropertyMapping.UnicodeBtEntry, PropertyMapping.UnicodeBid, PropertyMapping.UnicodeSlEntry, PropertyMapping.UnicodeSiEntry, SubHeader, PropertyMapping.UnicodeTableRow>
    {
        internal FourKPstReader(System.IO.Stream stream) : base(stream, 65536) { }
    }
}
