/*
 * Defines two node kinds that extend NodeKey. NodeRecord holds a node index, offset, size and
 * flags taken from size info or a message accessor. NodeHeader takes its key, type code, leaf
 * flag, count and dirty flag from display info. Both constructors pass a value to the base
 * FromSource before filling their own fields.
 */
namespace PropertyMapping {
	using System;

	class NodeRecord : Catalog.NodeKey {
		#region Properties
		public Catalog.NodeBase<Catalog.NodeKey> Key() {
			return node;
		}
		public void SetKey(Catalog.NodeBase<Catalog.NodeKey> value) {
			node = value;
		}

		internal Interop.JobCommand NodeIndex() {
			return nodeIndex;
		}
		internal void SetNodeIndex(Interop.JobCommand value) {
			nodeIndex = value;
		}

		internal ulong Offset() {
			return offset;
		}
		internal void FromSource(ulong value) {
			offset = value;
		}

		internal ulong Size() {
			return size;
		}
		internal void SetSize(ulong value) {
			size = value;
		}

		internal uint Flags() {
			return flags;
		}
		internal void SetFlags(uint value) {
			flags = value;
		}
		#endregion
		
		public static NodeRecord FromInfo(Interop.ISizeInfo nbt) {
			Interop.AttachDataObject nid = new Interop.AttachDataObject((uint)nbt.Total());
			// Arguments map in order to the base value, node index, offset, size and flags.
			// Total() therefore feeds both the base value and, narrowed to uint, the node index.
			return new NodeRecord(nbt.Total(), nid.qw, nbt.Used(), nbt.Free(), nbt.Count());
		}

		public static NodeRecord FromSource<T>(T nodeWrap) where T : Catalog.IMessageAccess {
			// A record built from an accessor gets -1 cast to JobCommand as its node index and
			// zero flags.
			return new NodeRecord(nodeWrap.Owner().A(), (Interop.JobCommand)(-1), nodeWrap.Head().b(), nodeWrap.Tail().b(), 0);
		}

		public NodeRecord(ulong ulongBIDNodeData, Interop.JobCommand nid, ulong bidSub, ulong bidData, uint dwCookie) {
			// base.FromSource calls the NodeKey method. The unqualified FromSource below is this
			// class's offset setter of the same name.
			base.FromSource(ulongBIDNodeData);
			this.SetNodeIndex(nid);
			this.FromSource(bidSub);
			this.SetSize(bidData);
			this.SetFlags(dwCookie);
		}

		#region Fields
		Catalog.NodeBase<Catalog.NodeKey> node;
		Interop.JobCommand nodeIndex;
		ulong offset;
		ulong size;
		uint flags;
		#endregion
	}

	class NodeHeader : Catalog.NodeKey {
		#region Properties
		internal ulong Key() {
			return key;
		}
		internal ushort TypeCode() {
			return typeCode;
		}
		internal ushort Count() {
			return count;
		}
		internal void SetCount(ushort value) {
			count = value;
		}

		internal bool IsDirty() {
			return isDirty;
		}
		internal void SetDirty(bool value) {
			isDirty = value;
		}
		internal bool IsLeaf() {
			return isLeaf;
		}
		#endregion
		
		#region Constructors
		internal NodeHeader(Interop.IDisplayInfo nodeIndexAPIData) {
			base.FromSource(nodeIndexAPIData.Meta().A().b());
			// Key, type code and leaf flag are readonly after this constructor, while count and
			// dirty can still be changed through their setters.
			this.key = nodeIndexAPIData.Meta().a();
			this.typeCode = nodeIndexAPIData.Width();
			this.isLeaf = nodeIndexAPIData.Meta().A().a();
			this.SetCount(nodeIndexAPIData.Height());
			this.SetDirty(nodeIndexAPIData.IsEnabled());
		}
		#endregion

		#region Fields
		readonly ulong key;
		readonly ushort typeCode;
		ushort count;
		bool isDirty;
		readonly bool isLeaf;
		#endregion
	}
}
