/*
 * Zaltenor.Toys.LocalizerContext: the languages of the program. Every library keeps its texts in
 * a static Localizer class of public static string fields; a language file in SourceFolder
 * (<language>.xml: <Localization><Localizer type="Namespace.Localizer"><String name="Field">text</String>...)
 * replaces them, and EventUpdate tells the screens to read them again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Zaltenor.Toys
{
    public static class LocalizerContext
    {
        private static readonly Dictionary<Type, Dictionary<FieldInfo, string>> _defaults = new Dictionary<Type, Dictionary<FieldInfo, string>>();

        public const string FileExtension = ".xml";

        /// <summary>The folder of the language files.</summary>
        public static string SourceFolder { get; set; }

        /// <summary>Raised after a language was loaded.</summary>
        public static event EventHandler EventUpdate;

        /// <summary>Registers a localizer class; its current texts are kept as the built-in language.</summary>
        public static void AddLocalizer(Type localizer)
        {
            if (_defaults.ContainsKey(localizer))
                return;
            var values = new Dictionary<FieldInfo, string>();
            foreach (FieldInfo f in localizer.GetFields(BindingFlags.Public | BindingFlags.Static))
                if (f.FieldType == typeof(string) && !f.IsInitOnly && !f.IsLiteral)
                    values[f] = (string)f.GetValue(null);
            _defaults[localizer] = values;
        }

        /// <summary>The language files found in SourceFolder.</summary>
        public static string[] GetSourceList()
        {
            if (string.IsNullOrEmpty(SourceFolder) || !Directory.Exists(SourceFolder))
                return new string[0];
            return Directory.GetFiles(SourceFolder, "*" + FileExtension);
        }

        /// <summary>
        /// Restores the built-in texts, then applies the language file named language. Returns
        /// false when that file is missing or can't be read (the built-in texts stay).
        /// </summary>
        public static bool LoadLanguage(string language)
        {
            foreach (var localizer in _defaults.Values)
                foreach (var pair in localizer)
                    pair.Key.SetValue(null, pair.Value);

            bool loaded = false;
            string file = string.IsNullOrEmpty(SourceFolder) || string.IsNullOrEmpty(language) ? null
                : Path.Combine(SourceFolder, language + FileExtension);
            if (file != null && File.Exists(file))
            {
                try
                {
                    Apply(file);
                    loaded = true;
                }
                catch (XmlException ex)
                {
                    Tracer.TraceException(ex, file);
                }
            }
            EventUpdate?.Invoke(null, EventArgs.Empty);
            return loaded;
        }

        private static void Apply(string file)
        {
            var doc = new XmlDocument();
            doc.Load(file);
            foreach (XmlElement loc in doc.SelectNodes("/Localization/Localizer"))
            {
                Type type = null;
                foreach (Type t in _defaults.Keys)
                    if (t.FullName == loc.GetAttribute("type"))
                        type = t;
                if (type == null)
                    continue;
                foreach (XmlElement s in loc.SelectNodes("String"))
                {
                    FieldInfo f = type.GetField(s.GetAttribute("name"), BindingFlags.Public | BindingFlags.Static);
                    if (f != null && _defaults[type].ContainsKey(f))
                        f.SetValue(null, s.InnerText);
                }
            }
        }
    }
}
