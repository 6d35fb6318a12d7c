/*
 * Builds a PST image in memory from the bottom up. Block stores raw blocks, Node registers nodes,
 * and Pc and Tc produce the heap-based bytes of property and table contexts. Blocks are kept
 * sorted by BID and nodes in a list until ToArray lays out the file. ToArray writes every block
 * after a reserved 1024-byte area, then the block B-tree and node B-tree pages, then the header at
 * offset 0. The encode callback runs only on data blocks during layout, so stored block bytes stay
 * plain. Every Block and Node call must come before ToArray.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace MailViewer.Tests.Pst
{
    /// <summary>
    /// Writes a small PST file (MS-PST) for the tests: ANSI, Unicode or Unicode with 4K pages, every node in one block,
    /// one-level subnode lists, heaps of one block, B-trees of leaf pages under at most one
    /// intermediate page, data over one block under an XBLOCK. Data blocks are encoded with the given encoding (the header's bCryptMethod).
    /// </summary>
    internal sealed class PstBuilder
    {
        /// <summary>
        /// These are the MAPI property type codes: 32-bit integer, boolean, time, binary and
        /// object.
        /// </summary>
        internal const ushort Int32 = 0x0003, Bool = 0x000B, Time = 0x0040, Binary = 0x0102, Obj = 0x000D;

        private readonly bool unicode, fourK;
        private readonly Action<byte[], ulong> encode;
        private readonly byte cryptMethod;
        /// <summary>
        /// Blocks are keyed by BID. The sorted dictionary makes ToArray write them in BID order.
        /// </summary>
        private readonly SortedDictionary<ulong, byte[]> blocks = new SortedDictionary<ulong, byte[]>();
        /// <summary>
        /// Each node entry holds nid, data BID, subnode BID and parent nid, in that order.
        /// </summary>
        private readonly List<ulong[]> nodes = new List<ulong[]>();
        /// <summary>
        /// BIDs start at 4 and step by 4, which keeps the two low bits free; the value 2 marks
        /// internal blocks. After the last Block call this is the next unused BID, and the header
        /// records it.
        /// </summary>
        private ulong nextBid = 4;

        internal PstBuilder(bool unicode, bool fourK, byte cryptMethod, Action<byte[], ulong> encode)
        {
            this.unicode = unicode;
            this.fourK = fourK;
            this.cryptMethod = cryptMethod;
            this.encode = encode;
        }

        /// <summary>
        /// Property type 0x001F for Unicode strings, 0x001E for 8-bit strings.
        /// </summary>
        internal ushort Str => unicode ? (ushort)0x001F : (ushort)0x001E;

        internal byte[] Text(string s) => unicode ? Encoding.Unicode.GetBytes(s) : Encoding.GetEncoding(1252).GetBytes(s);

        /// <summary>A block; data longer than one block goes into data blocks under an XBLOCK.</summary>
        internal ulong Block(byte[] data, bool isInternal = false)
        {
            // 8192 bytes less the trailer ToArray appends: 16 bytes for Unicode (8176) and 12 for
            // ANSI (8180). The same limit applies to 4K files.
            int max = unicode ? 8176 : 8180;
            if (!isInternal && data.Length > max)
            {
                // Example: 20000 Unicode bytes give (20000 + 8175) / 8176 = 3 data blocks of 8176,
                // 8176 and 3648 bytes.
                var parts = Enumerable.Range(0, (data.Length + max - 1) / max).Select(i => Block(data.Skip(i * max).Take(max).ToArray())).ToList();
                // The XBLOCK header is type 1, level 1, the entry count and the total byte count,
                // followed by each data block's BID.
                var x = new Writer().U8(1).U8(1).U16(parts.Count).U32(data.Length);
                parts.ForEach(part => x.Id(part, unicode));
                // The XBLOCK is stored as internal, which bypasses the split check, so it is never
                // split itself.
                return Block(x.ToArray(), true);
            }
            ulong bid = nextBid | (isInternal ? 2UL : 0UL);
            nextBid += 4;
            blocks[bid] = data;
            return bid;
        }

        internal void Node(uint nid, uint parent, byte[] data, ulong sub = 0)
        {
            // The node's data block is created right away. A sub value of 0 means no subnodes.
            nodes.Add(new ulong[] { nid, Block(data), sub, parent });
        }

        /// <summary>An SLBLOCK of (nid, data block, subnode block) entries.</summary>
        internal ulong Subnodes(params ulong[][] entries)
        {
            // The SLBLOCK header is type 2, level 0 and the entry count, plus 4 zero bytes in
            // Unicode. Each entry's values are written as given, so callers pass nid, data BID and
            // subnode BID. Each value takes 8 bytes in Unicode and 4 in ANSI.
            var w = new Writer();
            w.U8(2).U8(0).U16(entries.Length);
            if (unicode) w.U32(0);
            // Entries are written in ascending nid order, whatever order the caller used.
            foreach (var e in entries.OrderBy(e => e[0]))
            {
                foreach (var v in e) w.Id(v, unicode);
            }
            return Block(w.ToArray(), true);
        }

        /// <summary>A property context: (id, type, value) with values of 4 bytes or less inline.</summary>
        internal byte[] Pc(params (ushort id, ushort type, byte[] value)[] props)
        {
            // The heap uses client signature 0xBC. Its first two allocations are placeholders that
            // are filled later: the B-tree header at HID 0x20 and the record array at HID 0x40.
            var heap = new Heap(0xBC);
            uint header = heap.Add(null), records = heap.Add(null);
            var w = new Writer();
            // Records are sorted by property id because they form the B-tree's only leaf.
            foreach (var p in props.OrderBy(p => p.id))
            {
                // A type with 0x8000 set carries its HNID (a subnode id) as the value.
                bool inline = p.type == Int32 || p.type == Bool || (p.type & 0x8000) != 0;
                // Inline values are padded to 4 bytes and read back as a uint. For example, the
                // 1-byte Bool {1} becomes 1. Other values get their own heap allocation, and its
                // HID is stored instead. Masking with 0x7FFF clears the marker bit, so
                // Binary|0x8000 is written as 0x0102 holding the subnode id.
                w.U16(p.id).U16(p.type & 0x7FFF).U32(inline ? BitConverter.ToUInt32(p.value.Concat(new byte[4]).ToArray(), 0) : heap.Add(p.value));
            }
            heap.Set(records, w.ToArray());
            // The B-tree header is signature 0xB5, key size 2, data size 6, index depth 0 and the
            // root HID.
            heap.Set(header, new Writer().U8(0xB5).U8(2).U8(6).U8(0).U32(records).ToArray());
            return heap.ToArray(header);
        }

        /// <summary>A table context: columns (tags) and rows (row id, cells by tag); row id and version columns come first.</summary>
        internal byte[] Tc(uint[] tags, params (uint rowId, Dictionary<uint, byte[]> cells)[] rows)
        {
            var cols = new List<uint> { 0x67F20003, 0x67F30003 };
            cols.AddRange(tags);
            // Column widths are 8 bytes for Time and 0x14, 1 for Bool, and 4 otherwise. Strings
            // and binary values are held through a 4-byte HID.
            Func<uint, int> size = t => { var ty = t & 0xFFFF; return ty == Time || ty == 0x14 ? 8 : ty == Bool ? 1 : 4; };
            // Row id and version stay first, and the remaining columns follow by descending width.
            // Because OrderByDescending is stable, equal widths keep the caller's order.
            var ordered = cols.Take(2).Concat(cols.Skip(2).OrderByDescending(size)).ToList();
            var ib = new Dictionary<uint, int>();
            int at = 0;
            foreach (var t in ordered) { ib[t] = at; at += size(t); }
            // Example with a string column and an Int32 column: offsets are 0, 4, 8 and 12, so
            // end4 = end1 = 16, and four columns need (4 + 7) / 8 = 1 bit byte, making rowSize 17.
            int end4 = ordered.Where(t => size(t) >= 4).Sum(size), end1 = at, rowSize = end1 + (cols.Count + 7) / 8;

            // The table heap uses client signature 0x7C. The TCINFO and the row index header take
            // the first two allocations.
            var heap = new Heap(0x7C);
            uint info = heap.Add(null), index = heap.Add(null);
            var matrix = new byte[rows.Length * rowSize];
            for (int r = 0; r < rows.Length; r++)
            {
                // Every row gets its row id and a version of 1, added to a copy of the caller's
                // cells.
                var cells = new Dictionary<uint, byte[]>(rows[r].cells) { [0x67F20003] = BitConverter.GetBytes(rows[r].rowId), [0x67F30003] = BitConverter.GetBytes(1) };
                foreach (var t in ordered.Where(cells.ContainsKey))
                {
                    var ty = t & 0xFFFF;
                    // Int32, Bool and Time values are copied into the row as they are, so each
                    // must supply at least the column's width in bytes. Any other value is added
                    // to the heap and its HID is stored.
                    var v = ty == Int32 || ty == Bool || ty == Time ? cells[t] : BitConverter.GetBytes(heap.Add(cells[t]));
                    Buffer.BlockCopy(v, 0, matrix, r * rowSize + ib[t], size(t));
                    int bit = ordered.IndexOf(t);
                    // The cell-exists bits run from the most significant bit by column position.
                    // For example, column 2 sets mask 0x20 in the row's first bit byte.
                    matrix[r * rowSize + end1 + bit / 8] |= (byte)(0x80 >> (bit % 8));
                }
            }
            // With no rows, the heap gets neither a row matrix nor a row index, and both HIDs stay
            // 0.
            uint rowsHid = rows.Length > 0 ? heap.Add(matrix) : 0;
            var rowIndex = new Writer();
            // The row index is sorted by row id and maps it to the row number. The row number
            // takes 4 bytes in Unicode and 2 in ANSI, matching the data size in the index header.
            foreach (var r in rows.Select((row, i) => (row.rowId, i)).OrderBy(x => x.rowId))
            {
                rowIndex.U32(r.rowId);
                if (unicode) rowIndex.U32(r.i); else rowIndex.U16(r.i);
            }
            uint indexRecords = rows.Length > 0 ? heap.Add(rowIndex.ToArray()) : 0;
            heap.Set(index, new Writer().U8(0xB5).U8(4).U8(unicode ? 4 : 2).U8(0).U32(indexRecords).ToArray());
            // TCINFO holds the column count, the row offsets end4, end4, end1 and rowSize, the row
            // index HID and the row matrix HID.
            var tc = new Writer().U8(0x7C).U8(cols.Count).U16(end4).U16(end4).U16(end1).U16(rowSize).U32(index).U32(rowsHid).U32(0);
            // Column descriptors are sorted by tag. Each gives the tag, the offset in the row, the
            // width and the bit index.
            foreach (var t in cols.OrderBy(t => t))
            {
                tc.U32(t).U16(ib[t]).U8(size(t)).U8(ordered.IndexOf(t));
            }
            heap.Set(info, tc.ToArray());
            return heap.ToArray(info);
        }

        internal byte[] ToArray()
        {
            // The header takes 564 bytes in Unicode and 512 in ANSI. B-tree pages are 512 or 4096
            // bytes, and area is the part of a page left for entries.
            int headerSize = unicode ? 564 : 512, page = fourK ? 4096 : 512, area = fourK ? 4056 : unicode ? 488 : 496;
            var file = new MemoryStream();
            // The first 1024 bytes are reserved and overwritten with the header at the end.
            file.Write(new byte[1024], 0, 1024);
            var placed = new List<ulong[]>();
            foreach (var b in blocks)
            {
                var data = (byte[])b.Value.Clone();
                // Only data blocks (bit value 2 clear) are encoded, with their BID passed to the
                // encoding. The clone keeps the stored copy unencoded.
                if ((b.Key & 2) == 0) encode(data, b.Key);
                long ib = file.Position;
                var w = new Writer();
                // The Unicode trailer is byte count, signature, CRC 0 and 8-byte BID. The ANSI
                // trailer is byte count, signature, 4-byte BID and CRC 0.
                w.Bytes(data).U16(data.Length).U16(Sig(ib, b.Key));
                if (unicode) w.U32(0).Id(b.Key, true); else w.U32((uint)b.Key).U32(0);
                var bytes = w.ToArray();
                file.Write(bytes, 0, bytes.Length);
                // Example: 100 data bytes plus a 16-byte trailer make 116, padded with 12 zeros to
                // 128.
                file.Write(new byte[(64 - bytes.Length % 64) % 64], 0, (64 - bytes.Length % 64) % 64);
                placed.Add(new[] { b.Key, (ulong)ib, (ulong)b.Value.Length });
            }

            // Page BIDs count up from 0x10004, apart from the block BIDs, which start at 4.
            ulong pageBid = 0x10000;
            Func<byte, int, List<(ulong key, byte[] entry)>, ulong[]> tree = null;
            tree = (ptype, level, entries) =>
            {
                // Example: Unicode BBT entries of 24 bytes fit 488 / 24 = 20 to a page, and NBT
                // entries of 32 bytes fit 15. In ANSI the entries are 12 and 16 bytes, fitting 41
                // and 31.
                int max = area / entries[0].entry.Length;
                if (entries.Count > max)
                {
                    var children = new List<(ulong, byte[])>();
                    for (int i = 0; i < entries.Count; i += max)
                    {
                        var child = tree(ptype, 0, entries.Skip(i).Take(max).ToList());
                        children.Add((entries[i].key, new Writer().Id(entries[i].key, unicode).Id(child[0], unicode).Id(child[1], unicode).ToArray()));
                    }
                    return tree(ptype, 1, children);
                }
                // Each page starts on a page boundary. Setting Position past the end of a
                // MemoryStream and writing fills the gap with zeros; for example, length 1100 with
                // 512-byte pages moves to 1536.
                file.Position = (file.Length + page - 1) / page * page;
                long pib = file.Position;
                ulong bid = pageBid += 4;
                var w = new Writer();
                foreach (var e in entries) w.Bytes(e.entry);
                w.Bytes(new byte[area - entries.Count * entries[0].entry.Length]);
                // The trailers fill each page exactly: 4056 + 40 = 4096 for 4K pages, 488 + 24 =
                // 512 for Unicode and 496 + 16 = 512 for ANSI.
                if (fourK) w.U16(entries.Count).U16(max).U8(entries[0].entry.Length).U8(level).Bytes(new byte[10]).U8(ptype).U8(ptype).U16(Sig(pib, bid)).U32(0).Id(bid, true).Id(0, true);
                else if (unicode) w.U8(entries.Count).U8(max).U8(entries[0].entry.Length).U8(level).U32(0).U8(ptype).U8(ptype).U16(Sig(pib, bid)).U32(0).Id(bid, true);
                else w.U8(entries.Count).U8(max).U8(entries[0].entry.Length).U8(level).U8(ptype).U8(ptype).U16(Sig(pib, bid)).U32((uint)bid).U32(0);
                var bytes = w.ToArray();
                file.Write(bytes, 0, bytes.Length);
                // The page's BID and offset are returned for the parent page or the header.
                return new[] { bid, (ulong)pib };
            };
            // Each BBT entry is BID and offset, the byte length (written twice in 4K files), a
            // reference count of 2 and padding.
            var bbt = tree(0x80, 0, placed.Select(p => (p[0], fourK ? new Writer().Id(p[0], true).Id(p[1], true).U16((int)p[2]).U16((int)p[2]).U16(2).U16(0).ToArray()
                : new Writer().Id(p[0], unicode).Id(p[1], unicode).U16((int)p[2]).U16(2).Bytes(new byte[unicode ? 4 : 0]).ToArray())).ToList());
            // Each NBT entry, sorted by nid, is nid, data BID, subnode BID, parent nid and padding
            // in Unicode.
            var nbt = tree(0x81, 0, nodes.OrderBy(n => n[0]).Select(n => (n[0], new Writer().Id(n[0], unicode).Id(n[1], unicode).Id(n[2], unicode).U32((uint)n[3]).Bytes(new byte[unicode ? 4 : 0]).ToArray())).ToList());
            long eof = file.Length;

            var h = new Writer();
            // The version written here is 36 for 4K, 23 for Unicode and 14 for ANSI; the reader
            // tests expect these values.
            h.Bytes(Encoding.ASCII.GetBytes("!BDN")).U32(0).Bytes(Encoding.ASCII.GetBytes("SM")).U16(fourK ? 36 : unicode ? 23 : 14).U16(19).U8(1).U8(1).U32(0).U32(0);
            if (unicode)
            {
                // The next page BID is one step past the last page written. The header also
                // records the end-of-file offset and the roots of both B-trees. The byte after
                // 0x80 is the crypt method given to the constructor.
                h.Id(0, true).Id(pageBid + 4, true).U32(0).Bytes(new byte[128]).Id(0, true)
                 .U32(0).Id((ulong)eof, true).Id(0, true).Id(0, true).Id(0, true).Id(nbt[0], true).Id(nbt[1], true).Id(bbt[0], true).Id(bbt[1], true)
                 .U8(0).U8(0).U16(0).U32(0).Bytes(new byte[256]).U8(0x80).U8(cryptMethod).U16(0).Id(nextBid, true).U32(0).Bytes(new byte[36]);
            }
            else
            {
                h.U32((uint)nextBid).U32((uint)pageBid + 4).U32(0).Bytes(new byte[128])
                 .U32(0).U32((uint)eof).U32(0).U32(0).U32(0).U32((uint)nbt[0]).U32((uint)nbt[1]).U32((uint)bbt[0]).U32((uint)bbt[1])
                 .U8(0).U8(0).U16(0).Bytes(new byte[256]).U8(0x80).U8(cryptMethod).Bytes(new byte[50]);
            }
            var header = h.ToArray();
            // A wrong header length throws instead of overwriting the start of the block data.
            if (header.Length != headerSize) throw new InvalidOperationException("header size " + header.Length);
            file.Position = 0;
            file.Write(header, 0, header.Length);
            return file.ToArray();
        }

        /// <summary>
        /// The signature is the low 16 bits of offset XOR BID, XORed with the high 16. For example,
        /// offset 0x400 and BID 4 give 0x0404.
        /// </summary>
        private static int Sig(long ib, ulong bid)
        {
            ulong x = (ulong)ib ^ bid;
            return (ushort)((ushort)(x >> 16) ^ (ushort)x);
        }

        /// <summary>A heap on one block: allocations, then the page map.</summary>
        private sealed class Heap
        {
            private readonly byte sig;
            private readonly List<byte[]> items = new List<byte[]>();

            internal Heap(byte sig) { this.sig = sig; }

            /// <summary>
            /// The HID is the 1-based allocation index shifted left by 5, so allocations get 0x20,
            /// 0x40, 0x60 and so on. A null placeholder must be replaced through Set before ToArray
            /// runs.
            /// </summary>
            internal uint Add(byte[] item) { items.Add(item); return (uint)items.Count << 5; }

            internal void Set(uint hid, byte[] item) { items[(int)(hid >> 5) - 1] = item; }

            internal byte[] ToArray(uint userRoot)
            {
                // The heap header is the page map offset (patched in below), 0xEC, the client
                // signature, the root HID and zero fill levels. That makes 12 bytes, so the first
                // allocation starts at offset 12.
                var w = new Writer().U16(0).U8(0xEC).U8(sig).U32(userRoot).U32(0);
                var offsets = new List<int> { 12 };
                foreach (var item in items) { w.Bytes(item); offsets.Add(w.Length); }
                // The page map starts on an even offset.
                if (w.Length % 2 != 0) w.U8(0);
                int map = w.Length;
                // The map holds the count and a free count of 0, then count + 1 offsets. Example:
                // allocations of 8 and 6 bytes give offsets 12, 20 and 26, with the map at 26.
                w.U16(items.Count).U16(0);
                foreach (var o in offsets) w.U16(o);
                var bytes = w.ToArray();
                BitConverter.GetBytes((ushort)map).CopyTo(bytes, 0);
                return bytes;
            }
        }

        private sealed class Writer
        {
            private readonly MemoryStream s = new MemoryStream();
            internal int Length => (int)s.Length;
            internal Writer Bytes(byte[] b) { s.Write(b, 0, b.Length); return this; }
            internal Writer U8(int v) { s.WriteByte((byte)v); return this; }
            internal Writer U16(int v) => Bytes(BitConverter.GetBytes((ushort)v));
            internal Writer U32(uint v) => Bytes(BitConverter.GetBytes(v));
            internal Writer U32(int v) => U32((uint)v);
            /// <summary>
            /// A wide id takes 8 bytes. Otherwise the id is truncated to 4.
            /// </summary>
            internal Writer Id(ulong v, bool wide) => wide ? Bytes(BitConverter.GetBytes(v)) : U32((uint)v);
            internal byte[] ToArray() => s.ToArray();
        }
    }
}
