/*
 * Maps .NET settings properties to name and text pairs in one XML file per settings group. Every
 * read and every save loads the whole file first, so the provider keeps no cached state between
 * calls, and a save keeps entries that are not in the saved collection. Values are kept only in
 * their serialized form: strings as they are, anything else as Base64. Reset deletes the file, and
 * after that each property reads back as its default.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Xml.Linq;

namespace Zaltenor.MV
{
    /// <summary>
    /// Keeps the values of a settings class in one XML file in the settings folder
    /// (AppContext.SettingsPath, that is the data folder plus the run profile), named after the
    /// class: &lt;setting name="..."&gt;serialized value&lt;/setting&gt;.
    /// </summary>
    internal sealed class SettingsFolderProvider : SettingsProvider, IApplicationSettingsProvider
    {
        public override string ApplicationName { get; set; }

        public override void Initialize(string name, NameValueCollection config)
        {
            // A null or empty name is replaced because the base Initialize rejects an empty
            // provider name.
            base.Initialize(string.IsNullOrEmpty(name) ? "SettingsFolderProvider" : name, config);
        }

        private static string GetFilePath(SettingsContext context)
        {
            // A group named "Main" gives Main.xml inside AppContext.SettingsPath.
            return Path.Combine(AppContext.SettingsPath, (string)context["GroupName"] + ".xml");
        }

        private static Dictionary<string, string> Load(SettingsContext context)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            string path = GetFilePath(context);
            if (File.Exists(path))
            {
                // Only setting elements directly under the root are read, and a later element with
                // the same name overwrites an earlier one; a malformed file makes XDocument.Load
                // throw to the caller.
                foreach (XElement setting in XDocument.Load(path).Root.Elements("setting"))
                {
                    values[(string)setting.Attribute("name")] = setting.Value;
                }
            }
            return values;
        }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            Dictionary<string, string> stored = Load(context);
            SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();
            foreach (SettingsProperty property in collection)
            {
                SettingsPropertyValue value = new SettingsPropertyValue(property);
                string text;
                // A property with no stored entry keeps SerializedValue unset, so the runtime
                // supplies its default value.
                if (stored.TryGetValue(property.Name, out text))
                {
                    value.SerializedValue = text;
                }
                value.IsDirty = false;
                values.Add(value);
            }
            return values;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            // Loading first keeps entries for other properties, and for names no longer in the
            // class, in the rewritten file.
            Dictionary<string, string> stored = Load(context);
            foreach (SettingsPropertyValue value in collection)
            {
                object serialized = value.SerializedValue;
                // A null serialized value removes the entry, so the next read returns the default.
                if (serialized == null)
                {
                    stored.Remove(value.Name);
                }
                else
                {
                    // Any serialized form that is not a string is taken to be bytes and stored as
                    // Base64; for example, bytes 1,2,3 give "AQID".
                    stored[value.Name] = serialized as string ?? System.Convert.ToBase64String((byte[])serialized);
                }
            }
            XElement root = new XElement("settings");
            foreach (KeyValuePair<string, string> pair in stored)
            {
                root.Add(new XElement("setting", new XAttribute("name", pair.Key), pair.Value));
            }
            string path = GetFilePath(context);
            // The folder is created on the first save, and Save then overwrites the whole file.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            new XDocument(root).Save(path);
        }

        public SettingsPropertyValue GetPreviousVersion(SettingsContext context, SettingsProperty property)
        {
            // One file serves every version, so the previous version's value is the stored one.
            SettingsPropertyCollection one = new SettingsPropertyCollection();
            one.Add(property);
            // GetPropertyValues returns a value even when nothing is stored, so the indexer always
            // finds the property.
            return GetPropertyValues(context, one)[property.Name];
        }

        public void Reset(SettingsContext context)
        {
            string path = GetFilePath(context);
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        public void Upgrade(SettingsContext context, SettingsPropertyCollection properties)
        {
        }
    }
}
