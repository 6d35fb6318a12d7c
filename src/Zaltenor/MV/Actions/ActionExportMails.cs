/*
 * Exports a list of mail items through an ExportManager, using a named export profile and a given
 * output directory. DoWork loads the profile named by ExportProfileName and applies the parameters
 * dictionary to it. It then runs a console path that prints percent lines, or a GUI path with a
 * cancellable progress form. In console mode a missing profile throws, while in GUI mode it
 * quietly exports nothing. Both paths return false on CancelException and trace any other
 * exception.
 */
using Zaltenor.Export;
using Zaltenor.Forms;
using Zaltenor.Mail;
using Zaltenor.Toys;
using Context = Zaltenor.Toys.Context;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Zaltenor.MV.Actions
{
    public class ActionExportMails : Zaltenor.Toys.Action
    {
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(ActionExportMails));

        private List<IMailItem> msgs;

        private string spec = string.Empty;
        /// <summary>
        /// Each entry is written onto the loaded profile through SetProperty before the export
        /// starts, overriding that profile's value for this run.
        /// </summary>
        private Dictionary<string, string> parameters = new Dictionary<string, string>();
        private string outDir = string.Empty; //to export emails, but using this dir instead output dir grom profile

        public ActionExportMails(List<IMailItem> items, string outputDir) :
            base(Localizer.Action_ExportMails_Name, Localizer.Action_ExportMails_Description)
        {
            this.msgs = items;
            this.outDir = outputDir;
        }

        /// <summary>
        /// Must be set before DoWork runs; if it is left empty, no profile is loaded.
        /// </summary>
        public string ExportProfileName
        {
            get { return this.spec; }
            set { this.spec = value; }
        }

        protected override void DoWork()
        {
            ExportProfile exportSettings = null;
            if (!String.IsNullOrEmpty(this.spec))
            {
                exportSettings = ExportManager.GetProfile(this.spec);

                if (exportSettings != null)
                {
                    foreach (KeyValuePair<string, string> item in this.parameters)
                        exportSettings.SetProperty(item.Key, item.Value);
                }
            }

            // Only console mode treats a missing profile as an error.
            if (Context.ConsoleMode)
            {
                if (exportSettings == null)
                    throw new ErrorException(Localizer.ActionExportMails_DoWork_Export_engine_initialization_error__Unable_to_find_profile_ + this.spec);

                this.ExportWithConsole(exportSettings);
            }
            else
            {
                // With a null profile the GUI path ends without exporting and shows no message.
                if (exportSettings != null) this.Export(exportSettings);
            }
        }

        private bool ExportWithConsole(ExportProfile exportSettings)
        {
            bool res = false;

            // A new manager is built on each run from the application's date format, export
            // timeout and thread count.
            ExportManager mgr = new ExportManager(AppContext.DateFormat, AppContext.ExportTimeout, AppContext.ExportThreadsCount);
            mgr.OutputDir = outDir;
            mgr.ExportProgress += new EventHandler<ProgressStatusEventArgs>(mgr_ExportProgressForConsole);

            try
            {
                mgr.DoExport(this.msgs, exportSettings);
                res = true;
            }
            catch (CancelException)
            {
                res = false;
            }
            catch (Exception ex)
            {
                Tracer.TraceException(ex);
            }
            finally
            {
                // Removing a freshly created delegate works because delegate equality compares
                // target and method, so this detaches the handler added above.
                mgr.ExportProgress -= new EventHandler<ProgressStatusEventArgs>(mgr_ExportProgressForConsole);
            }

            return res;
        }

        void mgr_ExportProgressForConsole(object sender, ProgressStatusEventArgs e)
        {
            // Rounds to the nearest whole percent: with Step 3 and Total 8, val is 37.5, adding
            // 0.5 gives 38.0, and the line prints 38 %.
            float val = (float)e.Status.Step / (float)e.Status.Total * 100;
            Console.WriteLine("   {0} % : {1}", (int)(val + 0.5f), e.Status.Text);
        }

        private bool Export(ExportProfile exportSettings)
        {
            bool res = false;

            ProgressForm prForm = new ProgressForm(Localizer.Action_ExportMails_Progress);

            try
            {
                prForm.CancelEnabled = true;
                prForm.Delayed = false;
                prForm.Show(Context.MainForm);

                ExportManager mgr = new ExportManager(AppContext.DateFormat, AppContext.ExportTimeout, AppContext.ExportThreadsCount);
                mgr.OutputDir = outDir;
                // Manager progress events drive the form, and the form's Cancel event calls
                // StopExport on the manager.
                mgr.ExportProgress += new EventHandler<ProgressStatusEventArgs>(prForm.Progress);
                prForm.Cancel += new EventHandler<CancelOperationKeepProgressFormEventArgs>(mgr.StopExport);
                // Runs after StopExport, in subscription order, and relabels and reshows the form
                // so it stays visible while the export winds down.
                prForm.Cancel += (sender, e) =>
                {
                    prForm.Caption = Localizer.CancelingExport;
                    prForm.Description = Localizer.CancelingExportPleaseWait;
                    prForm.Show(Context.MainForm);
                };

                try
                {
                    mgr.DoExport(this.msgs, exportSettings);

                    res = true;
                    // Returning here still runs the inner finally (hide and detach) and then the
                    // outer finally (dispose).
                    return res;
                }
                catch (CancelException)
                {
                    res = false;
                }
                catch (Exception ex)
                {
                    Tracer.TraceException(ex);
                }
                finally
                {
                    prForm.Hide();
                    prForm.Cancel -= new EventHandler<CancelOperationKeepProgressFormEventArgs>(mgr.StopExport);
                    mgr.ExportProgress -= new EventHandler<ProgressStatusEventArgs>(prForm.Progress);
                }
            }
            finally
            {
                if (prForm != null) prForm.Dispose();
            }

            return res;
        }
    }
}
