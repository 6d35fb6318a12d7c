using System.ComponentModel;
using Microsoft.Web.WebView2.WinForms;
using Zaltenor.Mail;

namespace Zaltenor.MV.Ribbon
{
    /// <summary>
    /// A window or control that shows one mail in a WebView2 (the viewer pane, the separate mail
    /// window); WebViewActionsHandler shows its menus there and acts on its mail.
    /// </summary>
    public interface IMailDisplayForm
    {
        IMailItem MailItem { get; }

        IContainer Components { get; }

        WebView2 WebView2 { get; }
    }

    /// <summary>
    /// The states of a background task, registered with the localization at the start.
    /// </summary>
    public enum TaskStatus
    {
    }
}
