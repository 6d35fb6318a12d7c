/*
 * Named settings of a converter or of an export profile. A Property holds its value as text, with
 * a kind (plain text, yes/no, a choice from a list, a file or a folder) and a description for the
 * editors. PropertyStorage is the named set, copied with Clone and written to and read from XML as
 * part of the saved export profiles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Zaltenor.SmartFormats
{
    public class Property : ICloneable
    {
        public enum ValueType { STRING, BOOL, LIST, FILE, DIRECTORY }

        /// <summary>Separates the items of a list value (file lists, extracted image paths).</summary>
        public const char ArraySeparator = '|';

        public string Value { get; set; }
        public ValueType Type { get; set; }
        public string Description { get; set; }
        /// <summary>The choices of a LIST property.</summary>
        public string[] Values { get; set; }

        public Property() : this(string.Empty) { }

        public Property(string value) : this(value, string.Empty) { }

        public Property(string value, string desc) : this(value, ValueType.STRING, desc) { }

        public Property(string value, ValueType type, string desc)
        {
            Value = value ?? string.Empty;
            Type = type;
            Description = desc ?? string.Empty;
        }

        /// <summary>A choice: the value is values[index].</summary>
        public Property(int index, string[] values, string desc)
        {
            Values = values ?? new string[0];
            Value = index >= 0 && index < Values.Length ? Values[index] : string.Empty;
            Type = ValueType.LIST;
            Description = desc ?? string.Empty;
        }

        public Property(bool value, string desc)
        {
            Value = value.ToString();
            Type = ValueType.BOOL;
            Description = desc ?? string.Empty;
        }

        public bool IsValueEquals(string value)
        {
            return string.Equals(Value ?? string.Empty, value ?? string.Empty, StringComparison.OrdinalIgnoreCase);
        }

        public string[] ValueToArray()
        {
            if (string.IsNullOrEmpty(Value))
                return new string[0];
            return Value.Split(new[] { ArraySeparator }, StringSplitOptions.RemoveEmptyEntries);
        }

        public static string ArrayToValueString(IEnumerable<string> values)
        {
            return values == null ? string.Empty : string.Join(ArraySeparator.ToString(), values);
        }

        public object Clone()
        {
            var p = (Property)MemberwiseClone();
            p.Values = Values == null ? null : (string[])Values.Clone();
            return p;
        }
    }

    public class PropertyStorage : ICloneable, IXmlSerializable, IEnumerable<KeyValuePair<string, Property>>
    {
        private readonly Dictionary<string, Property> _items = new Dictionary<string, Property>();
        private readonly List<string> _order = new List<string>();

        /// <summary>The property of that name, or null when there is none.</summary>
        public Property this[string name]
        {
            get
            {
                Property p;
                return name != null && _items.TryGetValue(name, out p) ? p : null;
            }
            set { Add(name, value); }
        }

        public int Count => _items.Count;

        public IEnumerable<string> Keys => _order;

        public bool ContainsKey(string name) => name != null && _items.ContainsKey(name);

        /// <summary>The value of the property, or null when there is none.</summary>
        public string GetPropertyValue(string name)
        {
            return this[name]?.Value;
        }

        /// <summary>Sets the value, adding a text property when there is none of that name.</summary>
        public void SetPropertyValue(string name, string value)
        {
            Property p = this[name];
            if (p != null)
                p.Value = value;
            else
                Add(name, new Property(value));
        }

        /// <summary>Adds the property, replacing one of the same name.</summary>
        public void Add(string name, Property property)
        {
            if (!_items.ContainsKey(name))
                _order.Add(name);
            _items[name] = property;
        }

        /// <summary>Adds copies of all properties of another storage, replacing same names.</summary>
        public void Add(PropertyStorage other)
        {
            if (other == null)
                return;
            foreach (var kv in other)
                Add(kv.Key, (Property)kv.Value.Clone());
        }

        public bool Remove(string name)
        {
            _order.Remove(name);
            return _items.Remove(name);
        }

        public object Clone()
        {
            var ps = new PropertyStorage();
            ps.Add(this);
            return ps;
        }

        public IEnumerator<KeyValuePair<string, Property>> GetEnumerator()
        {
            return _order.Select(k => new KeyValuePair<string, Property>(k, _items[k])).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        #region XML

        public XmlSchema GetSchema() => null;

        /// <summary>Reads the Property children written by WriteXml.</summary>
        public void ReadXml(XmlReader reader)
        {
            _items.Clear();
            _order.Clear();
            bool empty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (empty)
                return;
            reader.MoveToContent();
            while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None)
            {
                if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "Property")
                {
                    var p = new Property(reader.GetAttribute("Value"), reader.GetAttribute("Description"));
                    string type = reader.GetAttribute("Type");
                    Property.ValueType vt;
                    if (!string.IsNullOrEmpty(type) && Enum.TryParse(type, out vt))
                        p.Type = vt;
                    string values = reader.GetAttribute("Values");
                    if (values != null)
                        p.Values = new Property(values).ValueToArray();
                    Add(reader.GetAttribute("Name"), p);
                    reader.Skip();
                }
                else
                    reader.Skip();
                reader.MoveToContent();
            }
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            foreach (var kv in this)
            {
                writer.WriteStartElement("Property");
                writer.WriteAttributeString("Name", kv.Key);
                writer.WriteAttributeString("Value", kv.Value.Value ?? string.Empty);
                writer.WriteAttributeString("Type", kv.Value.Type.ToString());
                if (!string.IsNullOrEmpty(kv.Value.Description))
                    writer.WriteAttributeString("Description", kv.Value.Description);
                if (kv.Value.Values != null)
                    writer.WriteAttributeString("Values", Property.ArrayToValueString(kv.Value.Values));
                writer.WriteEndElement();
            }
        }

        #endregion
    }
}
