/*
 * A named export profile: the format (the description of an ExportFormat), the method (one file
 * per item, a folder per item, all items in one file), the store (folder or zip), the attachment
 * policy and the property sets that tune each of them. Profiles are written to and read from
 * Profiles.xml by XmlSerializer, so every setting is a public read/write property.
 * ReferenceProfiles holds built-in profiles that a loaded profile set must always contain; none
 * is built in here, so a profile the user deletes stays deleted.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Zaltenor.SmartFormats;
using Zaltenor.Toys;

namespace Zaltenor.Export
{
    [XmlRoot("ExportProfile")]
    public class ExportProfile : ICloneable
    {
        public enum epMethod
        {
            Individual,
            SeparateFolder,
            SingleFile,
            Store
        }

        public enum epStore
        {
            Folder,
            Zip
        }

        private static readonly Dictionary<string, ExportProfile> referenceProfiles = new Dictionary<string, ExportProfile>();

        /// <summary>Built-in profiles merged into every loaded profile set, by name.</summary>
        public static Dictionary<string, ExportProfile> ReferenceProfiles => referenceProfiles;

        public ExportProfile()
        {
            Name = "Default";
            Format = "Source Format";
        }

        public string Name { get; set; }

        public string Format { get; set; }

        public epMethod Method { get; set; }

        public epStore Store { get; set; }

        public ExportAttachmentAction AttachmentPolicy { get; set; }

        public bool AttachmentLabel { get; set; }

        public bool ZipTarget { get; set; }

        public PropertyStorage FormatProperties { get; set; } = new PropertyStorage();

        public PropertyStorage MethodProperties { get; set; } = new PropertyStorage();

        public PropertyStorage StoreProperties { get; set; } = new PropertyStorage();

        public PropertyStorage MiscProperties { get; set; } = new PropertyStorage();

        public PropertyStorage ZipProperties { get; set; } = new PropertyStorage();

        public PropertyStorage AttachmentProperties { get; set; } = new PropertyStorage();

        private IEnumerable<PropertyStorage> Storages => new[] { FormatProperties, MethodProperties, StoreProperties, MiscProperties, ZipProperties, AttachmentProperties };

        /// <summary>
        /// The format properties a new profile of that format starts with (the converter settings
        /// the exporters read).
        /// </summary>
        public PropertyStorage GetDefaultProperties(string format)
        {
            PropertyStorage ps = new PropertyStorage();
            Enum parsed = EnumHelper.ParseDescription(typeof(ExportFormat), format);
            if (parsed == null)
                return ps;
            switch ((ExportFormat)parsed)
            {
                case ExportFormat.PDF:
                case ExportFormat.PdfPortfolio:
                    ps.Add("PageSize", new Property(0, new[] { "A4", "Letter", "Legal" }, Zaltenor.SmartFormats.Localizer.Desc_PageSize));
                    ps.Add("Orientation", new Property(0, new[] { "Portrait", "Landscape" }, Zaltenor.SmartFormats.Localizer.Desc_Orientation));
                    break;
                case ExportFormat.JPG:
                case ExportFormat.PNG:
                case ExportFormat.BMP:
                case ExportFormat.GIF:
                case ExportFormat.TIFF:
                    ps.Add("Width", new Property("800", Zaltenor.SmartFormats.Localizer.Desc_Width));
                    ps.Add("Quality", new Property("90", Zaltenor.SmartFormats.Localizer.Desc_Quality));
                    break;
                case ExportFormat.CSV:
                    ps.Add("Encoding", new Property("utf-8", Localizer.Encoding_Desc));
                    ps.Add("Separator", new Property(",", Localizer.CSVSeparator_Desc));
                    ps.Add("ExportBody", new Property(false, Localizer.CSVExportBody_Desc));
                    break;
                case ExportFormat.XML:
                    ps.Add("Encoding", new Property("utf-8", Localizer.Encoding_Desc));
                    ps.Add("ExportBody", new Property(true, Localizer.CSVExportBody_Desc));
                    break;
                case ExportFormat.TXT:
                    ps.Add("Encoding", new Property("utf-8", Localizer.Encoding_Desc));
                    break;
            }
            return ps;
        }

        /// <summary>
        /// Sets the value of the named property in whichever property set holds it (command line
        /// parameters); the names Name and Format set the profile's own fields. Unknown names are
        /// added to the misc set.
        /// </summary>
        public void SetProperty(string key, string value)
        {
            if (string.Equals(key, "Name", StringComparison.OrdinalIgnoreCase)) { Name = value; return; }
            if (string.Equals(key, "Format", StringComparison.OrdinalIgnoreCase)) { Format = value; return; }
            foreach (PropertyStorage ps in Storages)
            {
                if (ps[key] != null)
                {
                    ps[key].Value = value;
                    return;
                }
            }
            MiscProperties.SetPropertyValue(key, value);
        }

        /// <summary>
        /// Brings in what a newer reference profile adds: properties this profile lacks. Returns
        /// true when anything was added.
        /// </summary>
        public bool UpdateWithProfile(ExportProfile reference)
        {
            bool changed = false;
            PropertyStorage[] mine = { FormatProperties, MethodProperties, StoreProperties, MiscProperties, ZipProperties, AttachmentProperties };
            PropertyStorage[] theirs = { reference.FormatProperties, reference.MethodProperties, reference.StoreProperties, reference.MiscProperties, reference.ZipProperties, reference.AttachmentProperties };
            for (int i = 0; i < mine.Length; i++)
            {
                foreach (var kv in theirs[i])
                {
                    if (mine[i][kv.Key] == null)
                    {
                        mine[i].Add(kv.Key, (Property)kv.Value.Clone());
                        changed = true;
                    }
                }
            }
            return changed;
        }

        public object Clone()
        {
            ExportProfile ep = (ExportProfile)MemberwiseClone();
            ep.FormatProperties = (PropertyStorage)FormatProperties.Clone();
            ep.MethodProperties = (PropertyStorage)MethodProperties.Clone();
            ep.StoreProperties = (PropertyStorage)StoreProperties.Clone();
            ep.MiscProperties = (PropertyStorage)MiscProperties.Clone();
            ep.ZipProperties = (PropertyStorage)ZipProperties.Clone();
            ep.AttachmentProperties = (PropertyStorage)AttachmentProperties.Clone();
            return ep;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
