/*
 * The base windows of Zaltenor.Forms: BaseForm (dialogs) and RibbonBaseForm (the main window).
 * Both read their localized captions on Load and again whenever LocalizerContext loads a language.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraBars.Ribbon;
using Zaltenor.Toys;

namespace Zaltenor.Forms
{
    public class BaseForm : XtraForm
    {
        public BaseForm()
        {
            Load += new EventHandler(_BaseForm_Load);
        }

        private void _BaseForm_Load(object sender, EventArgs e)
        {
            if (!Zaltenor.Toys.Context.DesignMode)
            {
                _UpdateLocalization();
                LocalizerContext.EventUpdate += new EventHandler(_LocalizerContext_EventUpdate);
                FormClosed += delegate { LocalizerContext.EventUpdate -= new EventHandler(_LocalizerContext_EventUpdate); };
            }
        }

        private void _LocalizerContext_EventUpdate(object sender, EventArgs e)
        {
            _UpdateLocalization();
        }

        /// <summary>When set, the Esc key closes the window.</summary>
        public bool CloseByEscape { get; set; }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (CloseByEscape && keyData == Keys.Escape)
            {
                Close();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>Sets the captions from the localizers.</summary>
        protected virtual void _UpdateLocalization()
        {
        }

        /// <summary>Opens an address in the default browser.</summary>
        public static void GotoURL(string url)
        {
            ShellExecute.Open(url);
        }
    }

    public class RibbonBaseForm : RibbonForm
    {
        public RibbonBaseForm()
        {
            Load += new EventHandler(_RibbonBaseForm_Load);
        }

        private void _RibbonBaseForm_Load(object sender, EventArgs e)
        {
            if (!Zaltenor.Toys.Context.DesignMode)
            {
                _UpdateLocalization();
                EventHandler update = delegate { _UpdateLocalization(); };
                LocalizerContext.EventUpdate += update;
                FormClosed += delegate { LocalizerContext.EventUpdate -= update; };
            }
        }

        protected virtual void _UpdateLocalization()
        {
        }

        /// <summary>Shows a common dialog owned by this window.</summary>
        public DialogResult ShowModalDialog(CommonDialog dialog)
        {
            return dialog.ShowDialog(this);
        }
    }

    /// <summary>Raised when the user cancels a progress window; Cancel keeps it open with the canceling texts.</summary>
    public class CancelOperationKeepProgressFormEventArgs : CancelEventArgs
    {
        public string CancelingTitle { get; set; }
        public string CancelingText { get; set; }
    }

    /// <summary>Asks the host to show its popup menu at Location (screen point).</summary>
    public class PopupMenuEventArgs : EventArgs
    {
        public PopupMenuEventArgs(System.Drawing.Point location)
        {
            Location = location;
        }

        public System.Drawing.Point Location { get; private set; }
        public bool Handled { get; set; }
    }
}
