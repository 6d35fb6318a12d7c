/*
 * Turns lists of raw property records into message objects and fills their fields. MessageFactory
 * creates an object and calls LoadProperties on it. When the process-wide auto-load flag is on, it
 * then calls AddProperties, which files named records into NamedProperties by name and plain ones
 * into Properties by id. ApplyPropertyAttributes copies record values onto members marked with
 * MapiPropertyAttribute, decoding byte-array text with a code page taken from the records.
 * GetPropertyIdsByAttribute scans those attributes by reflection and keeps the id sets in a static
 * cache that all threads share under one lock.
 */
namespace MailDex.Lib.PST.Messaging
{
    using App.Resources;
    using Catalog;
    using Interop;
    using PropertyMapping;
    using MailDex.Lib.PST.LTP;
    using MailDex.Lib.PST.LTP.Structs;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Text.RegularExpressions;

    public abstract class MessagingObject : IPropertyObject
    {
  
        /// <summary>
        /// Plain properties by id; with the base loaders the first record for an id wins and later
        /// duplicates are dropped.
        /// </summary>
        public Dictionary<PropertyID, object> Properties { get; set; }
        /// <summary>
        /// Named properties keyed by name, each holding the record's id and value; the first record
        /// for a name wins.
        /// </summary>
        public Dictionary<string, Tuple<PropertyID, object>> NamedProperties { get; set; }

        /// <summary>
        /// Keyed by object type, requested state and redundant flag, so each combination is scanned
        /// by reflection only once per process; guarded by ProppertyCacheLock.
        /// </summary>
        private static Dictionary<ValueTuple<Type, ItemState, bool>, HashSet<PropertyID>> propertyCache = new Dictionary<ValueTuple<Type, ItemState, bool>, HashSet<PropertyID>>();
        private static bool RaiseUnknownPropertyStructureEvents = true;
        /// <summary>
        /// Read by GetAutoLoadProperties; MessageFactory.Create calls AddProperties only while it
        /// is true, and being static and unsynchronized a change affects every caller.
        /// </summary>
        private static bool RaiseMissingPropertyEvents = true;

        private static object ProppertyCacheLock = new object();

        private MessagingObject parentObject;
        private string parentEntryId;
        private AttachDataObject entryKey;
        private byte[] entryIdBytes;
        private string entryId;

        internal static bool GetAutoLoadProperties()
        {
            return RaiseMissingPropertyEvents;
        }

        internal static void SetAutoLoadProperties(bool value)
        {
            RaiseMissingPropertyEvents = value;
        }

        internal static bool GetAutoLoadNamedProperties()
        {
            return RaiseUnknownPropertyStructureEvents;
        }

        internal static void SetAutoLoadNamedProperties(bool value)
        {
            RaiseUnknownPropertyStructureEvents = value;
        }

        internal MessagingObject GetParentObject()
        {
            return this.parentObject;
        }

        internal void SetParentObject(MessagingObject parent)
        {
            this.parentObject = parent;
        }

        internal string GetParentEntryId()
        {
            return this.parentEntryId;
        }

        internal void SetParentEntryId(string parentEntryId)
        {
            this.parentEntryId = parentEntryId;
        }

        internal AttachDataObject GetEntryKey()
        {
            return this.entryKey;
        }

        internal void SetEntryKey(AttachDataObject entryKey)
        {
            this.entryKey = entryKey;
        }

        internal byte[] GetEntryIdBytes()
        {
            return this.entryIdBytes;
        }

        internal void SetEntryIdBytes(byte[] entryIdBytes)
        {
            this.entryIdBytes = entryIdBytes;
        }

        /// <summary>
        /// Computed once from the entry id bytes and entry key on first read, then cached; setting
        /// the key or bytes afterwards does not change it, but the internal setter replaces it.
        /// </summary>
        public string EntryID
        {
            get
            {
                if (this.entryId == null)
                {
                    this.entryId = Catalog.EntryIdCodec.A(this.GetEntryIdBytes(), this.GetEntryKey());
                }
                return this.entryId;
            }
            internal set
            {
                this.entryId = value;
            }
        }

        /// <summary>
        /// Returns ids of T's attributed members whose state equals property_type or is Locked.
        /// When redundant is true and B() has a value, that value is compared instead of a(). The
        /// returned set is the cached instance, so changes a caller makes to it are seen by later
        /// callers.
        /// </summary>
        internal static HashSet<PropertyID> GetPropertyIdsByAttribute<T>(ItemState property_type, bool redundant)
        {
            lock (ProppertyCacheLock)
            {
                HashSet<PropertyID> props;
                if (MessagingObject.propertyCache.TryGetValue(new ValueTuple<Type, ItemState, bool>(typeof(T), property_type, redundant), out props))
                {
                    return props;
                }

                props = new HashSet<PropertyID>();

                foreach (var prop in typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    var attrib = prop.GetCustomAttribute<MapiPropertyAttribute>();
                    if (attrib != null)
                    {
                        ItemState actual_type = redundant && attrib.B().HasValue ? attrib.B().Value : attrib.a();

                        if (actual_type == ItemState.Locked || actual_type == property_type)
                        {
                            props.Add(attrib.A());
                        }
                    }
                }

                // Add cannot collide with an existing key because the lookup above and this insert
                // happen under the same lock.
                MessagingObject.propertyCache.Add(new ValueTuple<Type, ItemState, bool>(typeof(T), property_type, redundant), props);

                return props;
            }
        }

        /// <summary>
        /// Prints a header line for T and property_type, then one line for each id that is both
        /// attributed on T and present in props, each id printed once.
        /// </summary>
        internal static void LogMissingProperties<T>(List<PropertyID> props, ItemState property_type)
        {
            HashSet<PropertyID> all_props = new HashSet<PropertyID>();

            foreach (var prop in typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var attrib = prop.GetCustomAttribute<MapiPropertyAttribute>();
                if (attrib != null)
                {
                    all_props.Add(attrib.A());
                }

            }

            HashSet<PropertyID> notfound = new HashSet<PropertyID>(all_props.Intersect(props));

            Console.WriteLine(string.Format(StringTable.CachedString466(), typeof(T), property_type));
            foreach (var id in notfound)
            {
                Console.WriteLine(string.Format(StringTable.CachedString467(), id));
            }
        }

    
        
        /// <summary>
        /// Creates both dictionaries if needed, then routes each record: NamedPropertyEntry
        /// instances go to NamedProperties by name, all others to Properties by id. A key already
        /// present is kept and the new record is ignored, so plain records already stored by
        /// LoadProperties are skipped. Empty input still leaves both dictionaries created.
        /// </summary>
        internal virtual void AddProperties(IEnumerable<BaseProperty> props)
        {
            if (this.Properties == null)
            {
                this.Properties = new Dictionary<PropertyID, object>();
            }
            if (this.NamedProperties == null)
            {
                this.NamedProperties = new Dictionary<string, Tuple<PropertyID, object>>();
            }


            foreach (var prop in props)
            {
  
                if (prop is NamedPropertyEntry)
                {
                   
                    Tuple<PropertyID, object> found;

                    if (!this.NamedProperties.TryGetValue((prop as NamedPropertyEntry).GetName(), out found))
                    {

                        this.NamedProperties.Add((prop as NamedPropertyEntry).GetName(), new Tuple<PropertyID, object>(prop.GetPropertyId(), prop.GetValue()));
                    }

                }
                else
                {

                    object found;
                    if (!this.Properties.TryGetValue(prop.GetPropertyId(), out found))
                    {

                        this.Properties.Add(prop.GetPropertyId(), prop.GetValue());
                    }
                }

            }
         
        }


        /// <summary>
        /// Stores every record, named ones included, into Properties by id; the first record for an
        /// id wins. Properties stays null when props is empty, and NamedProperties is never touched
        /// here.
        /// </summary>
        public virtual void LoadProperties(IEnumerable<BaseProperty> props)
        {
            foreach (BaseProperty prop in props)
            {
                if (this.Properties == null)
                {
                    this.Properties = new Dictionary<PropertyID, object>();
                }

                // Any scans the dictionary linearly for each record, giving the same first-wins
                // result as a key lookup.
                if (!this.Properties.Any(_ => _.Key == prop.GetPropertyId()))
                {

                    this.Properties.Add(prop.GetPropertyId(), prop.GetValue());
                }
            }
        }


        /// <summary>
        /// Walks every attributed member of the runtime type and assigns the record whose id
        /// matches the attribute, or null when none matches. If props holds several records with
        /// that id, the first one is used.
        /// </summary>
        internal void ApplyPropertyAttributes(List<BaseProperty> props)
        {
            foreach (PropertyInfo prop in this.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var attrib = prop.GetCustomAttribute<MapiPropertyAttribute>();
                if (attrib != null)
                {
                    var found = props.FirstOrDefault(_ => _.GetPropertyId() == attrib.A());


                    // String members whose record holds a byte array are decoded instead of
                    // assigned directly; if no encoding can be chosen, the member keeps its
                    // current value.
                    if (prop.PropertyType == typeof(string) && found != null && found.GetValue() != null && found.GetValue().GetType() == typeof(byte[]))
                    {
                        // decode message strings
                        var code_page_named_prop = props.SingleOrDefault(_ => _ is NamedPropertyEntry && (_ as NamedPropertyEntry).GetName() == StringTable.CachedString477()) as NamedPropertyEntry;


                        Encoding encoding = null;
                        // A code-page named record takes priority; its value text is matched with
                        // a pattern, and the named group gives the encoding name passed to
                        // Encoding.GetEncoding.
                        if (code_page_named_prop != null)
                        {
                            Regex named_code_page_extractor = new Regex(StringTable.CachedString468());
                            var v = code_page_named_prop.GetValue().ToString();
                            var match = named_code_page_extractor.Match(v);

                            try { encoding = Encoding.GetEncoding(match.Groups[StringTable.CachedString469()].Value); } catch (ArgumentException) { }
                        }
                        else if (props.FirstOrDefault(_ => _.GetPropertyId() == PropertyID.PidTagInternetCodepage) is BaseProperty)
                        {
                            // Only the presence of the InternetCodepage record is checked; the
                            // code page number itself is read from the object's InternetCodePage
                            // member, so that member must already hold it.
                            encoding = Encoding.GetEncoding((this as MailDex.Lib.Messaging.Message).InternetCodePage);
                        }



                        if (encoding is Encoding)
                        {
                            prop.SetValue(this, encoding.GetString(found.GetValue() as byte[]));
                        }
                    }
                    else
                    {
                        // Non-string members, and strings whose record is not a byte array, take
                        // the record value as is; a type mismatch makes SetValue throw
                        // ArgumentException.
                        prop.SetValue(this, found != null ? found.GetValue() : null);
                    }
                }
            }
        }

    }
}
