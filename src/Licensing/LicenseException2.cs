/*
 * Carries a licensing error with a caption, which defaults to the localized error caption unless a
 * caption-taking constructor sets it. QlmProtector throws it and LicenseManager catches it and
 * calls ShowMessage, so the user sees the caption and message in a modal box instead of an
 * unhandled exception.
 */
namespace Licensing;

using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using App.Localization;

internal class LicenseException2 : Exception
{
    private string caption = Zaltenor.MV.Localizer.DefaultErrorCaption;

    /// <summary>
    /// Reads the message from the inner exception, so passing null fails here before the base
    /// constructor runs.
    /// </summary>
    public LicenseException2(Exception exception) : base(exception.Message, exception) {}

    public LicenseException2(string caption, Exception innerException) : base(innerException.Message, innerException)
    {
        this.caption = caption;
    }

    public LicenseException2(string message) : base(message, null) {}

    public LicenseException2(string caption, string message) : base(message, null)
    {
        this.caption = caption;
    }

    [SpecialName]
    public string Caption()
    {
        return this.caption;
    }

    public void ShowMessage()
    {
        // The body is the caption framed by two string-table pieces, then a blank line, then the
        // message. The window title comes from the DevExpress localized error caption, not from
        // the caption field.
        DevExpress.XtraEditors.XtraMessageBox.Show(StringTable.GetText44() + this.caption + StringTable.GetText149() + Environment.NewLine + Environment.NewLine + base.Message, DevExpress.XtraEditors.Controls.Localizer.Active.GetLocalizedString(DevExpress.XtraEditors.Controls.StringId.CaptionError), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
    }
}
