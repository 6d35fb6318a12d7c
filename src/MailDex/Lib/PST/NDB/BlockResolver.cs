/*
 * The node database layer of a PST/OST file (MS-PST NDB): reads the header, searches the node and
 * block B-trees, reads blocks and decodes them (the permutation and cyclic encodings, inflation of
 * deflated 4K-page blocks), expands XBLOCK/XXBLOCK trees into their data blocks and SLBLOCK/SIBLOCK
 * trees into a node's subnode list. The type arguments are the record layouts of one file kind
 * (ANSI, Unicode, Unicode with 4K pages).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using Catalog;
using Interop;
using PropertyMapping;

namespace MailDex.Lib.PST.NDB
{
    /// <summary>
    /// One instance works on one stream. Reads from that stream and access to the block cache each
    /// take a lock, and the header is only written by Initialize.
    /// </summary>
    internal class BlockResolver<THeader, TPage, TBlock, TNode, TNodeData, TLinks, TContext, TTable, TSubHeader>
        where THeader : HeaderType, new()
        where TPage : IDeviceState, new()
        where TBlock : ISizeInfo, new()
        where TNode : IDisplayInfo, new()
        where TNodeData : IChecksumSource, new()
        where TLinks : IFlagSource, new()
        where TContext : IMessageAccess, new()
        where TTable : EntryTableBase, new()
        where TSubHeader : new()
    {
        private readonly Stream stream;
        private readonly uint blockSize;
        /// <summary>
        /// The layout of the file is inferred from the size of the XBLOCK link record: 4 bytes
        /// means ANSI. That choice sets the trailer size in GetBlockSize and where entries start in
        /// subnode blocks.
        /// </summary>
        private readonly bool ansi = Marshal.SizeOf(typeof(TLinks)) == 4;
        /// <summary>
        /// Each B-tree step reads one whole page of this many bytes from its offset.
        /// </summary>
        private readonly int pageSize = Marshal.SizeOf(typeof(TPage));
        /// <summary>
        /// This caches block tree entries by block id with bit 0 cleared, so both forms of an id
        /// share one slot.
        /// </summary>
        private readonly Dictionary<ulong, TNode> blocks = new Dictionary<ulong, TNode>();
        /// <summary>
        /// Initialize must run before anything else, because every search takes its tree offsets
        /// and crypt method from here.
        /// </summary>
        private THeader header;

        internal BlockResolver(Stream stream, uint blockSize)
        {
            this.stream = stream;
            this.blockSize = blockSize;
        }

        internal void Initialize()
        {
            header = StructReader.Read<THeader>(ReadAt(0, Marshal.SizeOf(typeof(THeader))), 0);
        }

        /// <summary>The most data bytes one block holds (its size less the block trailer).</summary>
        internal uint GetBlockSize()
        {
            // For example, a block size of 8192 gives 8176 data bytes for Unicode and 8180 for
            // ANSI.
            return blockSize - (ansi ? 12u : 16u);
        }

        internal NodeHeader GetNode(AttachDataObject nid, out NodeEntry entry)
        {
            uint parentId;
            return GetNode(nid, out entry, out parentId);
        }

        /// <summary>The node's data block, its subnodes (empty when it has none) and its parent; null when the node is missing.</summary>
        internal NodeHeader GetNode(AttachDataObject nid, out NodeEntry entry, out uint parentId)
        {
            entry = null;
            parentId = 0;
            TBlock found;
            if (!Find(header.NodeTreeOffset(), nid.GetValue(), e => e.Total(), out found))
            {
                return null;
            }

            // Of the node tree entry, Flags() becomes the parent id, Size() the subnode tree block
            // (0 meaning none) and Offset() the data block. GetNodeHeader still returns null if
            // that block is not in the block tree.
            PropertyMapping.NodeRecord record = PropertyMapping.NodeRecord.FromInfo(found);
            parentId = record.Flags();
            entry = record.Size() != 0 ? GetNodeEntry(record.Size()) : new NodeEntry();
            return GetNodeHeader(record.Offset());
        }

        internal NodeHeader GetNodeHeader(ulong bid)
        {
            TNode found;
            return FindBlock(bid, out found) ? new NodeHeader(found) : null;
        }

        /// <summary>The subnodes of an SLBLOCK/SIBLOCK tree, in node id order.</summary>
        internal NodeEntry GetNodeEntry(ulong bid)
        {
            NodeEntry entry = new NodeEntry();
            AddSubnodes(entry.Children(), bid);
            return entry;
        }

        private void AddSubnodes(MailDex.Formats.NodeContainer container, ulong bid)
        {
            // In an SLBLOCK/SIBLOCK, byte 1 is the level and bytes 2-3 the entry count. Entries
            // start after a 4-byte (ANSI) or 8-byte header.
            byte[] data = ReadBlockData(GetNodeHeader(bid));
            int level = data[1];
            int count = BitConverter.ToUInt16(data, 2);
            int start = ansi ? 4 : 8;
            for (int i = 0; i < count; i++)
            {
                // At level 0 each entry is a subnode record. At higher levels each entry names a
                // child block that is expanded in turn, so leaves are appended in tree order.
                if (level == 0)
                {
                    container.Nodes().Add(PropertyMapping.NodeRecord.FromSource(StructReader.Read<TContext>(data, i, start)));
                }
                else
                {
                    AddSubnodes(container, StructReader.Read<TTable>(data, i, start).Head().b());
                }
            }
        }

        /// <summary>All the data of a subnode, its blocks joined; null when there is no such subnode.</summary>
        internal byte[] ReadBlock(NodeEntry subnodes, uint nid)
        {
            IEnumerable<byte[]> chain = ReadBlockChain(subnodes, nid);
            if (chain == null)
            {
                return null;
            }

            using (MemoryStream result = new MemoryStream())
            {
                foreach (byte[] block in chain)
                {
                    result.Write(block, 0, block.Length);
                }
                return result.ToArray();
            }
        }

        /// <summary>The data blocks of a subnode; null when there is no such subnode.</summary>
        internal IEnumerable<byte[]> ReadBlockChain(NodeEntry subnodes, uint nid)
        {
            // Returns null when subnodes is null or the id is not among its children.
            PropertyMapping.NodeRecord record = subnodes == null ? null : NodeSearch.FindNode(subnodes.Children(), nid) as PropertyMapping.NodeRecord;
            if (record == null)
            {
                return null;
            }
            // ToList runs the lazy ReadBlocks iterator to the end, so every block is read, and any
            // InvalidDataException is thrown, here rather than when the caller enumerates.
            return ReadBlocks(GetNodeHeader(record.Offset())).ToList();
        }

        /// <summary>The decoded data blocks of a block: the block itself, or the leaves of its XBLOCK/XXBLOCK tree.</summary>
        internal IEnumerable<byte[]> ReadBlocks(NodeHeader node)
        {
            byte[] data = ReadBlockData(node);
            // Bit value 2 of the block id marks an XBLOCK/XXBLOCK. Without it, the block's decoded
            // data is the only chunk.
            if ((((NodeKey)node).Key() & 2) == 0)
            {
                yield return data;
                yield break;
            }

            // The internal block holds its link count at bytes 2-3 and its links from offset 8.
            // Recursing on each link flattens an XXBLOCK into its XBLOCKs and then their data
            // blocks, in order.
            int count = BitConverter.ToUInt16(data, 2);
            for (int i = 0; i < count; i++)
            {
                foreach (byte[] block in ReadBlocks(GetNodeHeader(StructReader.Read<TLinks>(data, i, 8).b())))
                {
                    yield return block;
                }
            }
        }

        private byte[] ReadBlockData(NodeHeader node)
        {
            if (node == null)
            {
                // A dangling block id, where the block is absent from the tree, ends here as
                // InvalidDataException.
                throw new InvalidDataException();
            }

            ulong bid = ((NodeKey)node).Key();
            // The read uses the node's Key() as the file offset and TypeCode() as the byte count.
            byte[] data = ReadAt(node.Key(), node.TypeCode());
            // Only data blocks are decoded or inflated; internal XBLOCK/XXBLOCK bytes are used as
            // read.
            if ((bid & 2) == 0)
            {
                // The low 32 bits of the block id are the key the cyclic method needs.
                BlockCodec.Decode(data, header.CryptMethod(), (uint)bid);
                TNode entry;
                // A tree entry whose Depth() exceeds the bytes read marks a deflated block. For
                // example, 3000 stored bytes with Depth 8192 are inflated to 8192.
                if (FindBlock(bid, out entry) && entry.Depth() > data.Length)
                {
                    data = Inflate(data, entry.Depth());
                }
            }
            return data;
        }

        private static byte[] Inflate(byte[] data, int size)
        {
            byte[] result = new byte[size];
            // The first two bytes, a zlib header, are skipped because DeflateStream expects raw
            // deflate data.
            using (DeflateStream inflater = new DeflateStream(new MemoryStream(data, 2, data.Length - 2), CompressionMode.Decompress))
            {
                int at = 0, read;
                // Read may return fewer bytes than asked. If the stream ends early, the remaining
                // bytes stay zero.
                while (at < size && (read = inflater.Read(result, at, size - at)) > 0)
                {
                    at += read;
                }
            }
            return result;
        }

        private bool FindBlock(ulong bid, out TNode found)
        {
            // Both the cache key and the tree comparison drop bit 0, so an id with that bit set
            // finds the same entry.
            bid &= ~1UL;
            lock (blocks)
            {
                if (blocks.TryGetValue(bid, out found))
                {
                    return true;
                }
            }

            // The tree search runs outside the lock, so two threads may search for the same block.
            // Both store the same entry, and the last write wins.
            if (!Find(header.BlockTreeOffset(), bid, e => e.Meta().A().b() & ~1UL, out found))
            {
                return false;
            }

            lock (blocks)
            {
                blocks[bid] = found;
            }
            return true;
        }

        /// <summary>Searches a B-tree from the page at offset for the leaf entry whose key is key.</summary>
        private bool Find<TEntry>(ulong offset, ulong key, Func<TEntry, ulong> keyOf, out TEntry found)
        {
            found = default(TEntry);
            // At most 16 levels are followed, so a tree whose pages loop ends as not found instead
            // of running forever.
            for (int depth = 0; depth < 16; depth++)
            {
                TPage page = StructReader.Read<TPage>(ReadAt(offset, pageSize), 0);
                byte[] entries = page.Data();
                int size = page.Mode();
                // Status() 0 marks a leaf page, which is scanned linearly for an exact key match.
                if (page.Status() == 0)
                {
                    for (int i = 0; i < page.Width(); i++)
                    {
                        TEntry entry = StructReader.Read<TEntry>(entries, i * size);
                        if (keyOf(entry) == key)
                        {
                            found = entry;
                            return true;
                        }
                    }
                    return false;
                }

                // On an index page the entries are taken in key order, and the search descends
                // into the last entry whose key is not above the sought key. For example, with
                // keys 10, 20 and 30, key 25 follows entry 20. If the first key is already
                // greater, there is no child and the search fails.
                bool child = false;
                for (int i = 0; i < page.Width(); i++)
                {
                    TNodeData entry = StructReader.Read<TNodeData>(entries, i * size);
                    if (entry.Checksum() > key)
                    {
                        break;
                    }
                    offset = entry.Meta().a();
                    child = true;
                }
                if (!child)
                {
                    return false;
                }
            }
            return false;
        }

        private byte[] ReadAt(ulong offset, int count)
        {
            byte[] buffer = new byte[count];
            // The lock keeps each seek and its reads together when several threads share the
            // stream.
            lock (stream)
            {
                stream.Seek((long)offset, SeekOrigin.Begin);
                int at = 0, read;
                // Read may return short counts, so the loop continues until count bytes are read
                // or the stream ends. Bytes past the end stay zero.
                while (at < count && (read = stream.Read(buffer, at, count - at)) > 0)
                {
                    at += read;
                }
            }
            return buffer;
        }
    }

    /// <summary>
    /// The data encodings of MS-PST: NDB_CRYPT_PERMUTE (1) and NDB_CRYPT_CYCLIC (2), with the
    /// format's substitution tables R, S and I (I is the inverse of R).
    /// </summary>
    internal static class BlockCodec
    {
        internal static readonly byte[] R = Hex("41361362a8216ebbf416cc047f64e85d1ef2cb2a74c55e35d295479e962d9a884c7d843fdbac31b6485ff6c4d8398be7233b388ec8c1df25b120a546604e9cfbaad35651457c550007c92b9d859b09a08fadb30f63ab894bd7a7155a716642bf264a6b98faea7753b270052cfd593a867ece06eb827857c78d43afb41cd45bcde2e9274fc3087280cfb0eff5286dbe304d3492d50e3c2232e5e4f99fc2d10a8112e1ee918376e397e6618a1779a4b7dc907a5c8c02a6ca69de501a1193b9528758fced1d37491b6ae0293399bd6cd994f340546ff0c673b8d63e6518441fdd6710f10c19ecae03a1147ba90bfff8a3c0a201f72ebc2468750dfeba2fb5d0da3d");
        internal static readonly byte[] S = Hex("14530f56b3c87a9ceb65481716159f02cc547c83000d0c0ba262a876dbd9edc7c5a4dcac8574d6d0a79bae9a967166c36399b8dd73928e847da55ed15d93b1575150808952944f4e0a6bbc8d7f6e47464140440111cb033ff7f4e1a98f3c3af9fbf0193082092ec99da08649ee6f4d6dc42d813425871b88aafc06a11238fd4c4272641337246a757743ffe6b44b365ce4d8353d45b92cecb7312b290768a30e697b189e2139be281a5b78f523ca2ab0af3efe048ce7e5983295d3f64ae8a6eae9f3d52f7020f21f0567ad5510cecde3273bdabad7c226d4911dd21c2233f8faf15aefcf90b68bb5bdc0bf08971e6ce261e0c6c159abbb58de5fdf60797eb28a");
        internal static readonly byte[] I = Inverse(R);

        internal static void Decode(byte[] data, byte method, uint key)
        {
            // Method 1 maps each byte through I. Any method other than 1 or 2 leaves the data
            // unchanged.
            if (method == 1)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = I[data[i]];
                }
            }
            else if (method == 2)
            {
                // The 16-bit word is the key XORed with its upper half and rises by one per byte.
                // For example, key 0x00010002 gives 0x0003 for byte 0 and 0x0004 for byte 1.
                ushort w = (ushort)(key ^ (key >> 16));
                for (int i = 0; i < data.Length; i++, w++)
                {
                    // Each byte goes through these steps: add the low byte of w, map through R,
                    // add the high byte, map through S, subtract the high byte, map through I,
                    // then subtract the low byte. All arithmetic wraps modulo 256.
                    byte b = (byte)(data[i] + (byte)w);
                    b = R[b];
                    b = (byte)(b + (byte)(w >> 8));
                    b = S[b];
                    b = (byte)(b - (byte)(w >> 8));
                    b = I[b];
                    data[i] = (byte)(b - (byte)w);
                }
            }
        }

        private static byte[] Hex(string text)
        {
            // Two hex characters make one byte. An odd trailing character is ignored.
            byte[] result = new byte[text.Length / 2];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = Convert.ToByte(text.Substring(i * 2, 2), 16);
            }
            return result;
        }

        private static byte[] Inverse(byte[] table)
        {
            byte[] result = new byte[256];
            for (int i = 0; i < 256; i++)
            {
                result[table[i]] = (byte)i;
            }
            return result;
        }
    }
}
