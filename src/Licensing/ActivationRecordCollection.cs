/*
 * Converts a list of ActivationRecord entries to and from an XML string using XmlSerializer. ToXml
 * and Serialize both go through WriteXml, and Deserialize goes through ReadXml. Each of those
 * calls builds a new XmlSerializer for the type. Callers reach the list through Records, which
 * creates it on first use, so they can add items to a new collection or a freshly read one without
 * checking for null.
 */
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Licensing
{
    /// <summary>
    /// Model for a class that uses XmlSerializer to persist license activations.
    /// </summary>
    [ComVisible(false)]
    internal class ActivationRecordCollection
    {
        [XmlElement("Items")] internal List<ActivationRecord> RecordList;

        internal ActivationRecordCollection()
        {
        }

        /// <summary>
        /// All items contained.
        /// </summary>
        internal IList<ActivationRecord> Records
        {
            get 
            {
                // The list is created lazily, so Records never returns null, whether the object
                // came from the constructor or from ReadXml.
                if (RecordList == null)
                {
                    RecordList = new List<ActivationRecord>();
                }
                return RecordList;
            }
        }

        #region Serialize / Deserialize

        internal string ToXml()
        {
            return Serialize(this);
        }

        internal static string Serialize(ActivationRecordCollection value)
        {
            return WriteXml(value);
        }

        internal static ActivationRecordCollection Deserialize(string value)
        {
            return ReadXml(value);
        }

        private static string WriteXml(ActivationRecordCollection value)
        {
            System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
            settings.Encoding = Encoding.UTF8;
            settings.OmitXmlDeclaration = false;
            settings.Indent = true;

            StringBuilder sb = new StringBuilder();
            // The output goes into an in-memory StringBuilder, so nothing touches the file system
            // here; persisting the returned string is up to the caller.
            using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(sb, settings))
            {
                System.Xml.Serialization.XmlSerializerNamespaces ns = new System.Xml.Serialization.XmlSerializerNamespaces();
                // Mapping the empty prefix to the empty namespace stops the serializer from adding
                // its default xsi and xsd namespace declarations to the root element.
                ns.Add(string.Empty, string.Empty);
                
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(ActivationRecordCollection));
                serializer.Serialize(writer, value, ns);
            }

            return sb.ToString();
        }

        private static ActivationRecordCollection ReadXml(string value)
        {
            ActivationRecordCollection obj = null;
            // Malformed XML surfaces as the InvalidOperationException that
            // XmlSerializer.Deserialize throws; nothing here catches it.
            using (StringReader sr = new StringReader(value))
            {
                System.Xml.Serialization.XmlSerializer deserializer = new System.Xml.Serialization.XmlSerializer(typeof(ActivationRecordCollection));
                obj = (ActivationRecordCollection)deserializer.Deserialize(sr);
            }
            return obj;
        }
        #endregion

    }
}
