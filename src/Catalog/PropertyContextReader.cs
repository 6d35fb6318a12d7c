namespace Catalog {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Runtime.InteropServices;
	using PropertyMapping;
	using MailDex.Lib.PST.LTP;
	using MailDex.Lib.PST.LTP.Structs;
	using MailDex.Lib.PST.Messaging;

	/// <summary>
	/// Stores a root list and provides methods to access the data it points to.
	/// </summary>
	internal partial class PropertyContextReader {
		#region Properties
		internal List<NodeRecord> Pages() {
			return pages;
		}
		internal void SetPages(List<NodeRecord> value) {
			pages = value;
		}
		#endregion

		private bool entryFromPC;
		private List<NodeRecord> pages;

		/// <param name="rootList">Required. The list to store as root.</param>
		public PropertyContextReader(List<NodeRecord> rootList, bool isEntryFromPC) {
			this.SetPages(rootList);
			entryFromPC = isEntryFromPC;
		}

		/// <summary>
		/// Get the type of the root entry.
		/// </summary>
		internal ColumnOffset Kind() {
			if (this.Pages().Any()) {
				return (ColumnOffset) this.Pages().First().GetNode().a().Value;
			}
			throw new InvalidOperationException();
		}

		/// <summary>
		/// Finds the root entry. 
		/// </summary>
		internal HeapId? EntryRef() {
			if (this.Pages().Any()) {
				return this.Pages().First().GetNode().B();
			}
			throw new InvalidOperationException();
		}

		/// <summary>
		/// Get the Bytes of the block pointed to by a <see cref="M"/>.
		/// </summary>
		/// <returns>The Bytes of the block pointed to by a <see cref="M"/>, or null if it points nowhere.</returns>
		internal byte[] ReadBytes(HeapId r) {
			NodeRecord highest = this.Pages()[(int)r.a(entryFromPC)];
			if (r.A(entryFromPC) != 0) {
				int cb = highest.GetOwnerColumns()[r.A(entryFromPC) - 1];
				int cbCrypt = r.A(highest.GetOwnerColumns(), entryFromPC);
				return Interop.StructReader.Slice(highest.GetRawData(), (long)cb, cbCrypt);
			}
			return null;
		}

		#region Section (SI) Start
		/// <summary>
		/// Gets the section data of the root entry.
		/// </summary>
		/// <exception cref="InvalidOperationException"/>
		private TableContextInfo GetSection() {
			this.Pages().First();
			HeapId highestBTPage = this.EntryRef().Value;
			NodeRecord highestLayer = this.Pages()[(int)highestBTPage.a(entryFromPC)];
			int index = highestBTPage.A(entryFromPC) - 1;
			if (index < 0 || index >= highestLayer.GetOwnerColumns().Length) {
				Console.WriteLine(App.Resources.StringTable.CachedString455());
				throw new InvalidOperationException(App.Resources.StringTable.CachedString455());
			}
			int cb = highestLayer.GetOwnerColumns()[index];
			return new TableContextInfo(highestLayer.GetRawData(), cb);
		}
		private BthHeader GetSectionEntries(TableContextInfo sectData) {
			HeapId rgentries = sectData.vv;
			NodeRecord rgentriesLayer = this.Pages()[(int)rgentries.a(entryFromPC)];
			int cb = rgentriesLayer.GetOwnerColumns()[rgentries.A(entryFromPC) - 1];
			return Interop.StructReader.Read<BthHeader>(rgentriesLayer.GetRawData(), cb);
		}

		/// <summary>
		/// Converts the entries of a <see cref="L"/> into a <see cref="List{T}"/>.
		/// </summary>
		/// <typeparam name="T">A structure.</typeparam>
		private List<T> ParseEntries<T>(BthHeader layerBranch) where T : new() {
			HeapId vv = layerBranch.uz;
			return this.ReadLayer<T>(vv, layerBranch.b, layerBranch.a);
		}

		/// <summary>
		/// Get the data structures pointed to by the index structure.
		/// </summary>
		/// <exception cref="InvalidOperationException"/>
		internal PageRead<T> ReadPage<T>() where T : new() {
			TableContextInfo bp/*SectData*/ = this.GetSection();
			BthHeader hp/*SectEntry*/ = this.GetSectionEntries(bp/*SectData*/);
			if (hp.uz.A()) {
				return null;
			}
			List<T> ltParsed = this.ParseEntries<T>(hp);
			return new PageRead<T>(bp, hp, ltParsed);
		}

		/// <summary>
		/// Get all the objects in the records of the blocks pointed to by this list.
		/// </summary>
		/// <typeparam name="T0">The <see cref="MessagingObject"/> type to create.</typeparam>
		/// <typeparam name="T1">The structure pointed to by this list.</typeparam>
		/// <exception cref="ArgumentException"/>
		internal IEnumerable<T0> ReadObjects<T0, T1, T2>(NodeEntry oid, uint oidOffset, Func<NodeEntry,uint,IEnumerable<byte[]>> getEncryptedBytesNode, byte[] rgbSeed) where T0 : MessagingObject, new() where T1 : IRecordCounts, new() {
			if (this.Kind() != ColumnOffset.LowAlt) {
				throw new ArgumentException(string.Format(App.Resources.StringTable.CachedString44(), this.Kind()));
			}
			PageRead<T1> T1_list = this.ReadPage<T1>();
			if (T1_list == null) {
					return null;
			}

			IEnumerable<byte[]> cryptRegions = null;
			TableContextInfo bp/*SectData*/ = T1_list.Cursor();
			if (bp.vw.a()) {
				List<byte[]> setBlockIDs = new List<byte[]>();
				setBlockIDs.Add(this.ReadBytes(bp.vw.B().Value));
				cryptRegions = setBlockIDs;
			} else {
				cryptRegions = getEncryptedBytesNode(oid, bp.vw.b().Value.A());
			}

			return this.ReadObjects<T0, T1, T2>(cryptRegions.ToList(), T1_list.Cursor(), T1_list.GetRows(), oid, oidOffset, getEncryptedBytesNode, rgbSeed);
		}
		#endregion

		#region T0 Start
		/// <exception cref="InvalidOperationException"/>
		BthHeader GetRowLayer() {
			NodeRecord layer/*highest*/ = this.Pages()[(int)this.EntryRef().Value.a(entryFromPC)];
			ushort count = layer.GetOwnerColumns()[this.EntryRef().Value.A(entryFromPC) - 1];

			BthHeader leT0Entries = Interop.StructReader.Read<BthHeader>(layer.GetRawData(), (int)count);
			return leT0Entries;
		}

		/// <summary>
		/// Reads the entries of a single layer.
		/// </summary>
		IEnumerable<PropertyMapping.PropertyRecord> ReadEntries(BthHeader layer) {
			NodeRecord page = this.Pages()[(int)layer.uz.a(this.entryFromPC)];
			int cb = layer.uz.A(page.GetOwnerColumns(), this.entryFromPC);
			int count = cb / Marshal.SizeOf(typeof(PropertyMapping.PropertyRecord));
			int size = page.GetOwnerColumns()[layer.uz.A(this.entryFromPC) - 1];
			for (int i = 0; i < count; i++) {
				yield return Interop.StructReader.Read<PropertyMapping.PropertyRecord>(page.GetRawData(), i, size);
			}
		}

		PropertyRowSet GetRowSet() {
			BthHeader layer = this.GetRowLayer();
			IEnumerable<PropertyMapping.PropertyRecord> result = this.ReadEntries(layer);
			return new PropertyRowSet(layer, result);
		}

		/// <summary>
		/// Reads the properties of a node.
		/// </summary>
		/// <exception cref="ArgumentException"/>
		internal List<BaseProperty> ReadProperties<T>(NodeEntry oid, Func<NodeEntry, uint, byte[]> getEncryptedBytesNode, PropertyHandler propertyParser = null, int cAlix = -1) where T : new() {
			if (this.Kind() != ColumnOffset.TopAlt) {
				throw new ArgumentException(string.Format(App.Resources.StringTable.CachedString456(), this.Kind()));
			}
			if (!this.EntryRef().HasValue || this.EntryRef().Value.A(entryFromPC) == 0) {
				throw new Exception(App.Resources.StringTable.CachedString457());
			}
			HashSet<PropertyID> rgV1Attribs = MessagingObject.GetPropertyIdsByAttribute<T>(ItemState.Unset, this.entryFromPC);

			PropertyRowSet layerDetails = GetRowSet();
			List<BaseProperty> l = new List<BaseProperty>();
			foreach (PropertyMapping.PropertyRecord each in layerDetails.Entries()) {
				bool isRequested = rgV1Attribs.Any(v1 => v1 == each.A());
				bool isNamed = NamedPropertyEntry.IsNamedPropertyId(each.A());
				if (MessagingObject.GetAutoLoadNamedProperties() || isRequested || isNamed) {
					BaseProperty cNode = null;
					try {
						cNode = PropertyValueDecoder.A(each, this, oid, getEncryptedBytesNode, entryFromPC);
					} catch (Exception e) {
						ValueProperty<string> n = new ValueProperty<string>();
						n.SetPropertyId(each.A());
						n.SetTypedValue(App.Resources.StringTable.CachedString458() + e.Message);
						cNode = n;
					}
					if (isNamed && propertyParser != null) propertyParser(ref cNode);
					if (cNode != null) l.Add(cNode);
				}
			}
			return l;
		}
		#endregion

		#region T1 Part
		/// <summary>
		/// Reads the entries of a layer, descending into lower layers where needed.
		/// </summary>
		/// <typeparam name="T1">The structure that is pointed to.</typeparam>
		List<T1> ReadLayer<T1>(HeapId interBTPageReference, byte layerIndex, byte layerSize) where T1 : new() {
			NodeRecord highest = this.Pages()[(int)interBTPageReference.a(entryFromPC)];
			List<T1> vl = new List<T1>();
			byte[] rgDecrypted = this.ReadBytes(interBTPageReference);
			int cEntries, i;
			T1 t;
			if (layerIndex == 0) {
				cEntries = interBTPageReference.A(highest.GetOwnerColumns(), entryFromPC) / Marshal.SizeOf(typeof(T1));
				_ = highest.GetOwnerColumns()[interBTPageReference.A(entryFromPC) - 1];
				for (i = 0; i < cEntries; i++) {
					t = Interop.StructReader.Read<T1>(rgDecrypted, i, 0);
					vl.Add(t);
				}
				return vl;
			} else {
				int cbContainedObjects = interBTPageReference.A(highest.GetOwnerColumns(), entryFromPC);
				int j = layerSize + System.Runtime.InteropServices.Marshal.SizeOf(typeof(HeapId)); /*Length of each.*/
				int count = cbContainedObjects / j;

				List<T1> ret = new List<T1>();
				for (int k = 0; k < count; k++) {
					BthIndexRecord x = BthIndexRecord.A(layerSize, rgDecrypted, k * j);
					if (x.vb.A(entryFromPC) != 0) {
						List<T1> bl = this.ReadLayer<T1>(x.vb, (byte)(layerIndex - 1), layerSize);
						ret.AddRange(bl);
					}
				}
				return ret;
			}
		}
		#endregion

		internal delegate void PropertyHandler(ref BaseProperty property);
	}

	// Holds a layer and the entries read from it
	internal class PropertyRowSet {
		BthHeader location;
		IEnumerable<PropertyMapping.PropertyRecord> entries;

		internal BthHeader Location() {
			return location;
		}
		internal void SetLocation(BthHeader value) {
			location = value;
		}

		internal IEnumerable<PropertyMapping.PropertyRecord> Entries() {
			return entries;
		}
		internal void SetEntries(IEnumerable<PropertyMapping.PropertyRecord> value) {
			entries = value;
		}

		public PropertyRowSet(BthHeader rgentries, IEnumerable<PropertyMapping.PropertyRecord> items) {
			this.SetLocation(rgentries);
			this.SetEntries(items);
		}
	}

	/// <summary>
	/// <see cref="s"/> data with <see cref="L"/> data and the parsed items.
	/// </summary>
	internal class PageRead<T0> {
		TableContextInfo cursor;
		BthHeader location;
		List<T0> items;

		internal TableContextInfo Cursor() {
			return cursor;
		}
		internal void SetCursor(TableContextInfo value) {
			cursor = value;
		}

		internal BthHeader Location() {
			return location;
		}
		internal void SetLocation(BthHeader value) {
			location = value;
		}

		internal List<T0> GetRows() {
			return items;
		}
		internal void SetItems(List<T0> value) {
			items = value;
		}

		public PageRead(TableContextInfo s3, BthHeader l12, List<T0> parsedTL) {
			this.SetCursor(s3);
			this.SetLocation(l12);
			this.SetItems(parsedTL);
		}
	}

	internal class NodeEntry : NodeBase<NodeKey> {
		internal NodeEntry() { }
	}

	internal class NodeBase<T0> where T0 : new() {
		MailDex.Formats.NodeContainer children;

		internal MailDex.Formats.NodeContainer Children() {
			if (children == null)
				children = new MailDex.Formats.NodeContainer();
			return children;
		}
		internal void SetChildren(MailDex.Formats.NodeContainer value) {
			children = value;
		}
	}

	internal class NodeKey {
		ulong key;

		internal ulong Key() {
			return key;
		}
		internal void FromSource(ulong value) {
			key = value;
		}
	}
}
