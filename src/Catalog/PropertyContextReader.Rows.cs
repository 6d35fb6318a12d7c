/*
 * The rest of PropertyContextReader: the rows of a table context turned into objects, one per
 * row index record, each from the cells that the row's cell existence bitmap marks.
 */
namespace Catalog {
	using System;
	using System.Collections.Generic;
	using Interop;
	using MailDex.Lib.PST.LTP;
	using MailDex.Lib.PST.Messaging;

	internal partial class PropertyContextReader {
		internal IEnumerable<T0> ReadObjects<T0, T1, T2>(List<byte[]> rowBlocks, TableContextInfo info, List<T1> rows, NodeEntry subnodes, uint blockSize, Func<NodeEntry, uint, IEnumerable<byte[]>> getBlocks, byte[] storeRecordKey) where T0 : MessagingObject, new() where T1 : IRecordCounts, new() {
			int rowSize = info.rgib[3];
			int rowsPerBlock = rowSize == 0 ? 1 : Math.Max(1, (int)(blockSize / rowSize));
			List<T0> objects = new List<T0>();
			foreach (T1 row in rows) {
				int index = (int)row.GetColumnCount();
				byte[] block = rowBlocks[index / rowsPerBlock];
				int offset = (index % rowsPerBlock) * rowSize;
				List<BaseProperty> props = new List<BaseProperty>();
				foreach (ColumnDesc column in info.Columns) {
					if ((block[offset + info.rgib[2] + column.iBit / 8] & (0x80 >> (column.iBit % 8))) != 0) {
						props.Add(PropertyValueDecoder.a(column, block, offset, this, subnodes, getBlocks, entryFromPC));
					}
				}
				objects.Add(MessageFactory<T0>.Create(props, new AttachDataObject(row.GetRowCount()), storeRecordKey));
			}
			return objects;
		}
	}
}
