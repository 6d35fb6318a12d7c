/*
 * Binds the generic PST reader base to the ANSI header, node, block, table and row types, so
 * callers supply only a stream.
 */
namespace Interop {
    internal class AnsiPstReader : MailDex.Formats.PstReaderBase<MailDex.Lib.PST.NDB.Structs.HeaderANSI, ImportBase.PageTrailer, ImportBase.BlockHeader, ImportBase.NodeRecord, ImportBase.AnsiNodeRecord, ImportBase.AnsiBlockLinks, ImportBase.AnsiPropertyContext, ImportBase.AnsiEntryTable, SubHeader, ImportBase.AnsiTableRow> {
        internal AnsiPstReader(System.IO.Stream stream) : base(stream, 8192) {}
    }
}
