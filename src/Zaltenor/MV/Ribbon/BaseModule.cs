using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.XtraRichEdit;

namespace Zaltenor.MV.Ribbon
{
    /// <summary>
    /// A module of the main window: the view that ModulesNavigator shows in the content panel for
    /// the chosen navigation group. The window hands it the keys, the ribbon commands and the data
    /// changes, and asks it for what to print or export.
    /// </summary>
    public class BaseModule : BaseControl
    {
        /// <summary>The module's title, the name of its navigation group.</summary>
        public string ModuleName { get; private set; }

        /// <summary>The part of the module shown (for the window's header), empty for the whole.</summary>
        public virtual string PartName
        {
            get { return string.Empty; }
        }

        public virtual IPrintable PrintableComponent
        {
            get { return null; }
        }

        public virtual IPrintable ExportComponent
        {
            get { return null; }
        }

        public virtual RichEditControl CurrentRichEdit
        {
            get { return null; }
        }

        /// <summary>
        /// Called once by ModulesNavigator after the module is created: the module's name and the
        /// data the window passed with the group.
        /// </summary>
        internal virtual void InitModule(string moduleName, object moduleData)
        {
            ModuleName = moduleName;
        }

        /// <summary>A ribbon command, given by the formatted Tag of its item.</summary>
        public virtual void ButtonClick(string tag)
        {
        }

        /// <summary>A key pressed in the main window.</summary>
        public virtual void SendKeyDown(KeyEventArgs e)
        {
        }

        public virtual void MessagesDataChanged(DataSourceChangedEventArgs e)
        {
        }
    }
}
