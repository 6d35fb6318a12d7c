/*
 * Prints or previews a collection of mail items through one MailPrintReport shared by all
 * instances and created lazily by GetPrinter. DoWork resets the shared report and adds a group and
 * page break. It then appends each item, showing a cancellable progress form outside console mode,
 * and ends grouping. Last, it shows a preview or prints, unless the run was cancelled.
 */
using Zaltenor.Forms;
using Zaltenor.Mail;
using Zaltenor.Toys;
using Context = Zaltenor.Toys.Context;
using Licensing;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Zaltenor.MV.Actions
{
    public class ActionPrintMail : Zaltenor.Toys.Action
    {
        /// <summary>
        /// Shared across instances, so a PrinterName set through one action applies to every later
        /// print.
        /// </summary>
        private static MailPrintReport printManager;
        private ICollection<IMailItem> msgs = null;

        private bool showPreview = true;
        private bool showPrintDialog = true;

        public ActionPrintMail(ICollection<IMailItem> items) :
            base(Localizer.Action_PrintMail_Name, Localizer.Action_PrintMail_Description)
        {
            this.OnlySingle = true;            
            this.msgs = items;            
        }

        public bool ShowPreview
        {
            get { return showPreview; }
            set { showPreview = value; }
        }

        public bool ShowPrintDialog
        {
            get { return showPrintDialog; }
            set { showPrintDialog = value; }
        }

        /// <summary>
        /// Reading the name creates the shared report if needed; setting null or empty is ignored.
        /// </summary>
        public string PrinterName
        {
            get { return GetPrinter().PrinterName; }
            set
            {
                if (!String.IsNullOrEmpty(value))
                    GetPrinter().PrinterName = value;
            }
        }

        /// <summary>
        /// The date format is read only when the report is first created, so later changes to the
        /// setting do not reach an existing report.
        /// </summary>
        internal static MailPrintReport GetPrinter()
        {
            if (printManager == null)
                printManager = new MailPrintReport(AppContext.Settings.DateFormat);
            return printManager;
        }

        protected override void DoWork()
        {
            if (this.msgs.Count > 0)
            {
                ProgressForm prForm = null;

                if (!Context.ConsoleMode)
                {
                    prForm = new ProgressForm();
                    prForm.Delayed = false;
                }

                try
                {

                    // Only an existing report needs resetting; a new one is created fresh by the
                    // next GetPrinter call.
                    if (printManager != null)
                        printManager.ResetDocument();

                    ActionPrintMail.GetPrinter().AddGroupAndPageBreak();

                    if (prForm != null)
                    {
                        prForm.CancelEnabled = true;
                        prForm.Cancel += PrForm_Cancel;
                        prForm.Show();
                    }

                    int itemNo = 0;
                    foreach (IMailItem item in this.msgs)
                    {
                        // itemNo is post-incremented, so with three items the form reports 0, 1
                        // and 2 of 3.
                        if (prForm != null)
                            prForm.Progress(this.msgs.Count, itemNo++, item.Header.Subject);

                        // Checked after the progress update and before adding, so the item current
                        // at cancel is neither added nor disposed.
                        if (this.Canceled) break;

                        // Each added item is then cast to IDisposable and disposed, so an item
                        // that does not implement it makes the cast throw.
                        ActionPrintMail.GetPrinter().AddMailItem(item);

                        ((IDisposable)item).Dispose();
                    }

                    ActionPrintMail.GetPrinter().ResetGrouping();
                }
                finally
                {
                    if (prForm != null)
                    {
                        prForm.Cancel -= PrForm_Cancel;
                        prForm.Close();
                        prForm = null;
                    }
                }

                // Cancelling skips output entirely; in console mode there is no form, so only
                // other code setting Canceled can stop it.
                if (!this.Canceled)
                {
                    // Preview and print are exclusive; Print gets ShowPrintDialog to decide
                    // whether the printer dialog appears.
                    if (this.ShowPreview)
                        ActionPrintMail.GetPrinter().ShowPreview();
                    else
                        ActionPrintMail.GetPrinter().Print(ShowPrintDialog);
                }
            }
        }

        /// <summary>
        /// Sets the flag that the item loop checks on its next pass.
        /// </summary>
        private void PrForm_Cancel(object sender, EventArgs e)
        {
            Canceled = true;
        }
    }
}
