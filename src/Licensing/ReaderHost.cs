using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTab;
using Microsoft.Web.WebView2.WinForms;
using Zaltenor.MV.Visualization;

namespace Licensing
{
    /// <summary>
    /// The viewer of the main window's second results tab, which shows the report pages built for
    /// the last search. The window attaches it to the tab, activates it when the results are
    /// final, zooms it from the zoom box and asks it to stop playing media before the tab changes.
    /// </summary>
    internal abstract class ReaderHost : IDisposable
    {
        public abstract void Attach(XtraTabPage page, IContainer container);

        /// <summary>Shows the report pages of the last search.</summary>
        public abstract void Activate();

        public abstract void StopVideo();

        public abstract void SetZoom(double zoom);

        public abstract double GetZoomFactor();

        /// <summary>The page asks where to save a file; the handler sets the file name or cancels.</summary>
        public abstract void SubscribeSaveRequested(EventHandler<SaveRequestEventArgs> handler);

        /// <summary>The zoom factor of the page changed (1.0 is 100 %).</summary>
        public abstract void SubscribeZoomChanged(EventHandler<double> handler);

        public abstract void Dispose();
    }

    /// <summary>
    /// The ReaderHost of the main window: a WebView2 in the tab, showing the report folder's page
    /// (ReportUtility.ReportsDir), or a blank page while the folder holds none.
    /// </summary>
    internal class MailViewerZoomController : ReaderHost
    {
        private WebView2 webView;
        private EventHandler<SaveRequestEventArgs> saveRequested;
        private EventHandler<double> zoomChanged;

        public override void Attach(XtraTabPage page, IContainer container)
        {
            webView = new WebView2();
            webView.Dock = DockStyle.Fill;
            webView.ZoomFactorChanged += OnZoomFactorChanged;
            page.Controls.Add(webView);
            container.Add(webView);
        }

        public override void Activate()
        {
            string page = FindReportPage();
            webView.Source = new Uri(page ?? "about:blank");
        }

        /// <summary>The first page at the top of the report folder, or null when there is none.</summary>
        private static string FindReportPage()
        {
            try
            {
                if (!Directory.Exists(ReportUtility.ReportsDir))
                    return null;
                return Directory.GetFiles(ReportUtility.ReportsDir, "*.htm*", SearchOption.TopDirectoryOnly).OrderBy(f => f, StringComparer.OrdinalIgnoreCase).FirstOrDefault();
            }
            catch (Exception ex)
            {
                Zaltenor.Toys.Tracer.TraceException(ex, false);
                return null;
            }
        }

        /// <summary>The report pages play no media of their own; leaving the tab keeps the page.</summary>
        public override void StopVideo()
        {
        }

        public override void SetZoom(double zoom)
        {
            webView.ZoomFactor = zoom;
        }

        public override double GetZoomFactor()
        {
            return webView.ZoomFactor;
        }

        /// <summary>
        /// Kept for the page's save requests; the report pages shown here offer no file to save,
        /// so the handler is not called.
        /// </summary>
        public override void SubscribeSaveRequested(EventHandler<SaveRequestEventArgs> handler)
        {
            saveRequested += handler;
        }

        public override void SubscribeZoomChanged(EventHandler<double> handler)
        {
            zoomChanged += handler;
        }

        private void OnZoomFactorChanged(object sender, EventArgs e)
        {
            if (zoomChanged != null)
                zoomChanged(this, webView.ZoomFactor);
        }

        public override void Dispose()
        {
            if (webView != null)
            {
                webView.ZoomFactorChanged -= OnZoomFactorChanged;
                webView.Dispose();
                webView = null;
            }
        }
    }

    /// <summary>
    /// A request to choose the file a page's file (a message or another file) is saved to.
    /// </summary>
    internal class SaveRequestEventArgs : EventArgs
    {
        private readonly bool isMessage;
        private string fileName;
        private bool cancelled;

        public SaveRequestEventArgs(bool isMessage)
        {
            this.isMessage = isMessage;
        }

        public bool IsMessage()
        {
            return isMessage;
        }

        public void SetFileName(string fileName)
        {
            this.fileName = fileName;
        }

        public void SetCancelled(bool cancelled)
        {
            this.cancelled = cancelled;
        }
    }
}
