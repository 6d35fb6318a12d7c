using System;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraNavBar;

namespace Zaltenor.MV.Ribbon
{
    /// <summary>
    /// Shows the module of the chosen navigation group in the content panel. A group's module is
    /// created the first time the group is chosen (from the type in its NavBarGroupTagObject) and
    /// kept in the tag, so coming back to a group shows the same module again.
    /// </summary>
    public class ModulesNavigator
    {
        private readonly RibbonControl ribbon;
        private readonly PanelControl panel;

        public ModulesNavigator(RibbonControl ribbon, PanelControl panel)
        {
            this.ribbon = ribbon;
            this.panel = panel;
        }

        /// <summary>The module shown, or null before the first group is chosen.</summary>
        public BaseModule CurrentModule { get; private set; }

        /// <summary>
        /// Shows the group's module; a group without a NavBarGroupTagObject leaves the current
        /// module as it is. The data goes to the module when it is created.
        /// </summary>
        public void ChangeGroup(NavBarGroup group, object moduleData)
        {
            NavBarGroupTagObject tag = group.Tag as NavBarGroupTagObject;
            if (tag == null)
                return;
            if (tag.Module == null)
            {
                tag.Module = (BaseModule)Activator.CreateInstance(tag.ModuleType);
                tag.Module.InitModule(tag.Name, moduleData);
                tag.Module.Dock = DockStyle.Fill;
                tag.Module.Visible = false;
                panel.Controls.Add(tag.Module);
            }
            if (CurrentModule == tag.Module)
                return;
            panel.SuspendLayout();
            if (CurrentModule != null)
                CurrentModule.Visible = false;
            CurrentModule = tag.Module;
            CurrentModule.Visible = true;
            CurrentModule.BringToFront();
            panel.ResumeLayout(true);
        }
    }
}
