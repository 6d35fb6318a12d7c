/*
 * Supplies the small types behind the search screen: event arguments that carry the root group of
 * an advanced search, a label/name pair for display lists, and configuration classes that read
 * search locations from the application configuration file. Configuration flows from the section
 * through a collection of add elements, keyed by name, each with a name, group and path;
 * SearchLocation holds the same three values outside the configuration system. A tool strip
 * subclass takes focus on the click that activates it, and extension methods read and set a bar
 * combo box by item index.
 */
using System;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Repository;
using DevExpress.XtraEditors.DXErrorProvider;

using Zaltenor.Forms;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraEditors.Repository;
using System.Management;
using DevExpress.XtraTreeList.Data;
using System.IO;
using MailIndexer.Indexing.Resources;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraBars;
using MailIndexer.Search;
using DevExpress.Utils.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Configuration;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Controls;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;


namespace MailIndexer.UI
{
    /// <summary>
    /// Event arguments containg the root group node when an advance search is requested.
    /// </summary>
    [Serializable]
    public class QuerySearchEventArgs : EventArgs
    {
        /// <summary>
        /// Binary serialization of these serializable arguments also serializes this field, so it
        /// works only if the group's type allows it.
        /// </summary>
        Group rootGroup;
        /// <summary>
        /// Gets or sets the root group node.
        /// </summary>
        /// <value>The root group node.</value>
        public Group RootGroup
        {
            get { return rootGroup; }
            set { rootGroup = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QuerySearchEventArgs"/> class.
        /// </summary>
        /// <param name="rootGroup">The root group.</param>
        public QuerySearchEventArgs(Group rootGroup)
        {
            this.RootGroup = rootGroup;
        }
    }

    #region Search location managing
    /// <summary>
    /// This class simply binds a display string and a name.
    /// </summary>
    public class NameLabel
    {
        private string label;
        private string name;

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        /// <value>The label.</value>
        public string Label
        {
            get { return label; }
            set { label = value; }
        }
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            // Lists that show items through ToString display the label while Name stays available
            // for lookups; a null Label yields null.
            return Label;
        }
    }

    /// <summary>
    /// This class is a configuration section of a list of search locations.
    /// Each location is mapped to a same name group.
    /// </summary>
    public class SearchLocationsSection : ConfigurationSection
    {
        /// <summary>
        /// Public so the section can be looked up under this name when reading the configuration.
        /// </summary>
        public const string SectionName = "SearchLocationsSection";
        /// <summary>
        /// The same constant feeds both the attribute and the indexer lookup below, so the property
        /// name and the stored key always match.
        /// </summary>
        const string SearchLocationsCollectionName = "SearchLocations";

        /// <summary>
        /// Gets the search locations collection.
        /// </summary>
        /// <value>The search locations collection.</value>
        [ConfigurationProperty(SearchLocationsCollectionName)]
        [ConfigurationCollection(typeof(SearchLocationsCollection), AddItemName = "add")]
        public SearchLocationsCollection SearchLocations
        {
            get
            {
                // The configuration base class creates this collection for the declared property,
                // and the attribute above makes its children appear as add elements.
                return (SearchLocationsCollection)base[SearchLocationsCollectionName];
            }
        }
    }

    /// <summary>
    /// This class is a configuration element container for <see cref="T:SearchLocationElement"/>.
    /// </summary>
    public class SearchLocationsCollection : ConfigurationElementCollection
    {
        /// <summary>
        /// When overridden in a derived class, creates a new <see cref="T:System.Configuration.ConfigurationElement"/>.
        /// </summary>
        /// <returns>
        /// A new <see cref="T:System.Configuration.ConfigurationElement"/>.
        /// </returns>
        protected override ConfigurationElement CreateNewElement()
        {
            // Called by the configuration system for each add element it reads, giving it an empty
            // element to fill from the XML attributes.
            return new SearchLocationElement();
        }

        /// <summary>
        /// Gets the element key for a specified configuration element when overridden in a derived class.
        /// </summary>
        /// <param name="element">The <see cref="T:System.Configuration.ConfigurationElement"/> to return the key for.</param>
        /// <returns>
        /// An <see cref="T:System.Object"/> that acts as the key for the specified <see cref="T:System.Configuration.ConfigurationElement"/>.
        /// </returns>
        protected override object GetElementKey(ConfigurationElement element)
        {
            // Entries are keyed by their name, so names must be unique within the collection; the
            // name attribute is required, so every entry has a key.
            return ((SearchLocationElement)element).Name;
        }
    }

    /// <summary>
    /// This class defines a search location entry.
    /// </summary>
    public class SearchLocationElement : ConfigurationElement
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [ConfigurationProperty("name", IsRequired = true)]
        public string Name
        {
            // IsRequired makes loading fail when the attribute is missing, so a loaded element
            // always has a name.
            get { return (string)base["name"]; }
            set { base["name"] = value; }
        }
        /// <summary>
        /// Gets or sets the group.
        /// </summary>
        /// <value>The group.</value>
        [ConfigurationProperty("group", IsRequired = true)]
        public string Group
        {
            // Holds the name of the group this location maps to, read from the required group
            // attribute.
            get { return (string)base["group"]; }
            set { base["group"] = value; }
        }
        /// <summary>
        /// Gets or sets the path.
        /// </summary>
        /// <value>The path.</value>
        [ConfigurationProperty("path", IsRequired = true)]
        public string Path
        {
            // The path is kept as the raw attribute string; it is not checked or normalized here.
            get { return (string)base["path"]; }
            set { base["path"] = value; }
        }

    }

    /// <summary>
    /// This class defines one of the configured search locations.
    /// </summary>
    public class SearchLocation
    {
        string name;
        string group;
        string path;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// Gets or sets the group.
        /// </summary>
        /// <value>The group.</value>
        public string Group
        {
            get { return group; }
            set { group = value; }
        }
        /// <summary>
        /// Gets or sets the path.
        /// </summary>
        /// <value>The path.</value>
        public string Path
        {
            get { return path; }
            set { path = value; }
        }
    }
    #endregion

    /// <summary>
    /// A tool strip that takes the focus when it is activated by the mouse.
    /// </summary>
    public class ToolStripEx : ToolStrip
    {
        /// <summary>
        /// Windows message sent to a window that is clicked while it is not active.
        /// </summary>
        private const int WM_MOUSEACTIVATE = 0x21;

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolStripEx"/> class.
        /// </summary>
        public ToolStripEx() :
            base()
        {
        }

        /// <summary>
        /// Overrides the window procedure to tell the windows form to set the focus to the
        /// tool strip.
        /// </summary>
        /// <param name="m">The M.</param>
        protected override void WndProc(ref Message m)
        {
            // Focuses only when the strip can take focus and does not already have it, so repeated
            // clicks do not call Focus again.
            if (m.Msg == WM_MOUSEACTIVATE && this.CanFocus && !this.Focused)
            {
                // Attempt to focus the tool strip when it gets activated.
                this.Focus();
            }

            // The message always goes on to the base handler afterwards, so the tool strip still
            // handles the same click as usual.
            base.WndProc(ref m);
        }
    }

    internal static class BarEditItemHelper
    {
        /// <summary>
        /// Requires the item's editor to be a RepositoryItemComboBox; returns -1 when the current
        /// edit value is not among its items.
        /// </summary>
        internal static int GetSelectedIndex(this BarEditItem item)
        {
            return (item.Edit as RepositoryItemComboBox).Items.IndexOf(item.EditValue);
        }

        internal static void SetSelectedIndex(this BarEditItem item, int index)
        {
            // A negative index, such as the -1 returned for an unknown value, leaves the edit
            // value as it was instead of clearing it.
            if (index < 0)
                return;

            // With items [A, B, C], index 2 sets the edit value to C, and GetSelectedIndex then
            // returns 2 again.
            var value = (item.Edit as RepositoryItemComboBox).Items[index];
            item.EditValue = value;
        }
    }
}
