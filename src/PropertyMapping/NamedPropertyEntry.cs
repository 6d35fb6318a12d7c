/*
 * Holds named-property records and the streams that map names to property ids. NamedPropertyEntry
 * wraps another record, forwarding its value while carrying its own id and a name, so
 * AddProperties can file it by name. NameIdMap takes its three streams from a record list and
 * parses the entry stream lazily into RawHeader keys.
 */
namespace PropertyMapping
{
    using Catalog;
    using Interop;
    using MailDex.Lib.PST.LTP;
    using MailDex.Lib.PST.LTP.Structs;
    using MailDex.Lib.PST.Messaging;
    using System.Collections.Generic;

    internal class NamedPropertyEntry : BaseProperty
    {
        private BaseProperty _base;

        /// <summary>
        /// The wrapper's own id is not copied from the wrapped record; it is set separately through
        /// SetPropertyId.
        /// </summary>
        public NamedPropertyEntry(BaseProperty baseProperty)
        {
            this._base = baseProperty;
        }

        internal override object GetValue()
        {
            return this._base.GetValue();
        }

        private static uint _MinNameIdPropID = 0x8000u;
        private static uint _MaxNameIdPropID = 0xFFFEu;

        private string _name;

        /// <summary>
        /// True for ids 0x8000 through 0xFFFE inclusive: 0x9000 passes, 0xFFFF fails.
        /// </summary>
        internal static bool IsNamedPropertyId(PropertyID id)
        {
            return (int)id >= _MinNameIdPropID && !((int)id > _MaxNameIdPropID);
        }

        internal string GetName()
        {
            return this._name;
        }

        internal void SetName(string name)
        {
            this._name = name;
        }
    }

    /// <summary>
    ///  the optional stream PSTNameIDStreams substorage, as defined in section 2.4.7.1, to index application-defined properties
    /// </summary>
    internal class NameIdMap : IPropertyObject
    {

        [MapiPropertyAttribute(PropertyID.PidTagNameidStreamEntry, ItemState.Unset)]
        internal byte[] EntryStream { get; set; }


        [MapiPropertyAttribute(PropertyID.PidTagNameidStreamGuid, ItemState.Unset)]
        internal byte[] GuidStream { get; set; }


        [MapiPropertyAttribute(PropertyID.PidTagNameidStreamString, ItemState.Unset)]
        internal byte[] StringStream { get; set; }


        private HashSet<RawHeader> string_streams;

        /// <summary>
        /// Parsed once from EntryStream on first call and cached; assigning EntryStream later does
        /// not refresh the set, and equal headers collapse into one entry.
        /// </summary>
        internal HashSet<RawHeader> GetKeys()
        {
            if (this.string_streams == null)
            {
                this.string_streams = new HashSet<RawHeader>(Interop.StructReader.ReadAll<RawHeader>(this.EntryStream, 0));
            }
            return this.string_streams;

        }


        /// <summary>
        /// Assigns each stream by id; a later record with the same id overwrites an earlier one,
        /// other ids are ignored, and a value that is not a byte array becomes null.
        /// </summary>
        public void LoadProperties(IEnumerable<BaseProperty> props)
        {
            foreach (BaseProperty prop in props)
            {
                if (prop.GetPropertyId() == PropertyID.PidTagNameidStreamEntry)
                {
                    this.EntryStream = prop.GetValue() as byte[];
                }
                else if (prop.GetPropertyId() == PropertyID.PidTagNameidStreamGuid)
                {
                    this.GuidStream = prop.GetValue() as byte[];
                }
                else if (prop.GetPropertyId() == PropertyID.PidTagNameidStreamString)
                {
                    this.StringStream = prop.GetValue() as byte[];
                }
            }
        }
    }
}
