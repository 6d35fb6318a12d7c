/*
 * Stores a set of export profiles as one XML document and loads them back into a dictionary keyed
 * by profile name. The static methods wrap the list in ExportProfilesXMLManager, whose own ReadXml
 * and WriteXml take over serialization. Writing emits each ExportProfile as a child of the root
 * element, and reading walks those children back into _profiles. A duplicate profile name on load
 * throws, since both load paths key by Name.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.IO;
using System.Collections.Generic;
using Zaltenor.Toys;

namespace Zaltenor.Export
{
    [XmlRootAttribute("ExportProfiles")]
    public class ExportProfilesXMLManager : IXmlSerializable
    {
        public List<ExportProfile> _profiles = new List<ExportProfile>();

        /// <summary>
        /// Clears and refills the caller's dictionary in place, unlike Load, which assigns a new
        /// one. It keeps every stored property exactly as read.
        /// </summary>
        public static void LoadString(String str, ref Dictionary<string, ExportProfile> profiles)
        {
            XmlSerializer xmlSer = new XmlSerializer(typeof(ExportProfilesXMLManager));
            TextReader loadText = new StringReader(str);
            //--- conversion ---
            ExportProfilesXMLManager mgr = (ExportProfilesXMLManager)xmlSer.Deserialize(loadText);
            profiles.Clear();
            foreach (ExportProfile item in mgr._profiles)
                profiles.Add(item.Name, item);
        }

        /// <summary>
        /// After reading, ZipPasswd, ZipLevel and ZipFile are removed from each profile's
        /// StoreProperties, so those three values never come back from a file even if they were
        /// saved.
        /// </summary>
        public static void Load(string path, ref Dictionary<string, ExportProfile> profiles)
        {
            XmlSerializer xmlSer = new XmlSerializer(typeof(ExportProfilesXMLManager));
            using (FileStream loadStream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                ExportProfilesXMLManager mgr = (ExportProfilesXMLManager)xmlSer.Deserialize(loadStream);
                mgr._profiles.ForEach(x =>
                {
                    x.StoreProperties.Remove("ZipPasswd");
                    x.StoreProperties.Remove("ZipLevel");
                    x.StoreProperties.Remove("ZipFile");
                });

                profiles = mgr._profiles.ToDictionary(x => x.Name, x => x);
            }
        }

        /// <summary>
        /// FileMode.Create empties an existing file before writing. A serialization error is shown
        /// as a warning and not rethrown, so the caller gets no exception.
        /// </summary>
        public static void Save(string path, Dictionary<string, ExportProfile> profiles)
        {
            XmlSerializer xmlSer = new XmlSerializer(typeof(ExportProfilesXMLManager));
            using (FileStream saveStream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                try
                {
                    ExportProfilesXMLManager mgr = new ExportProfilesXMLManager();
                    foreach (ExportProfile item in profiles.Values)
                        mgr._profiles.Add(item);
                    xmlSer.Serialize(saveStream, mgr);
                }
                catch (Exception ex)
                {
                    NotifyBox.ShowWarning(ex.Message);
                }
            };
        }

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Taken from this class's XmlRoot attribute, so ReadXml expects the same element name the
        /// serializer uses; if none is found it falls back to ExportProfiles.
        /// </summary>
        string RootTagName
        {
            get
            {
                string ret = null;
                // find the root tag name searching for the XmlRootAttribute
                foreach (Attribute attr in GetType().GetCustomAttributes(false))
                {
                    System.Xml.Serialization.XmlRootAttribute xrAttr = attr as System.Xml.Serialization.XmlRootAttribute;
                    if (xrAttr != null)
                    {
                        ret = xrAttr.ElementName;
                        break;
                    }
                }

                if (string.IsNullOrEmpty(ret))
                    ret = "ExportProfiles";

                return ret;
            }
        }

        /// <summary>
        /// Reads inside a subtree so it cannot run past this element. It reads the ExportProfile
        /// children of the root one after another, with MoveToContent skipping whitespace between
        /// them, until the closing tag. The final Read moves the outer reader past the element so
        /// the caller continues after it.
        /// </summary>
        public void ReadXml(XmlReader r)
        {
            _profiles.Clear();
            using (XmlReader subr = r.ReadSubtree())
            {
                while (subr.ReadState != ReadState.EndOfFile)
                {
                    //root element
                    XmlSerializer ser = new XmlSerializer(typeof(ExportProfile));
                    subr.ReadStartElement(RootTagName);
                    while (subr.NodeType != XmlNodeType.EndElement && subr.ReadState != ReadState.EndOfFile)
                    {
                        ExportProfile obj = (ExportProfile)ser.Deserialize(subr);
                        if (obj == null)
                            break;

                        _profiles.Add(obj);
                        subr.MoveToContent();
                    }//while end
                    if (subr.ReadState != ReadState.EndOfFile)
                        subr.ReadEndElement();

                }//most outside while
            }
            r.Read();
        }

        /// <summary>
        /// The serializer has already written the root element, so only the profile elements are
        /// written here, in list order.
        /// </summary>
        public void WriteXml(XmlWriter w)
        {
            XmlSerializer ser = new XmlSerializer(typeof(ExportProfile));
            foreach (ExportProfile item in _profiles)
            {
                ser.Serialize(w, item);
            }
        }
        #endregion
    }
}
