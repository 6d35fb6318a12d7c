using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Design;
using System;
using System.Windows.Forms;

namespace Zaltenor.MV.Ribbon
{
    /// <summary>
    /// A base user control that updates its appearance when the active skin changes.
    /// </summary>
    public class BaseControl : Zaltenor.Forms.BaseControl
    {
        public BaseControl()
        {
            // Design-time instances never subscribe, so the designer does not react to skin
            // changes.
            if (!DesignTimeTools.IsDesignMode)
                LookAndFeel.ActiveLookAndFeel.StyleChanged += OnActiveLookAndFeelStyleChanged;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Applies the current skin once at load, since a skin set before this control existed
            // raises no event for it.
            if (!DesignTimeTools.IsDesignMode)
                LookAndFeelStyleChanged();
        }

        protected override void Dispose(bool disposing)
        {
            // The static skin event would otherwise keep this control alive after disposal. The
            // design-mode check mirrors the constructor's so unsubscribing matches subscribing.
            if (disposing && !DesignTimeTools.IsDesignMode)
                LookAndFeel.ActiveLookAndFeel.StyleChanged -= OnActiveLookAndFeelStyleChanged;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Occurs after the skin changing to update appearance of the BaseControl.
        /// </summary>
        /// <param name="sender">The skin manager.</param>
        /// <param name="e">The <see cref="EventArgs">EventArgs</see> object that contains the event data.</param>
        void OnActiveLookAndFeelStyleChanged(object sender, EventArgs e)
        {
            LookAndFeelStyleChanged();
        }

        /// <summary>
        /// Override to reapply appearance; called at load and after every skin change.
        /// </summary>
        protected virtual void LookAndFeelStyleChanged() { }
    }
}
