/*
 * Asks the user to confirm deleting a set of mail files, then deletes each source file either to
 * the recycle bin or permanently, with a cancellable progress form. Items in a container or pack
 * format stop the run with a message and set Canceled. Errors while deleting one file are traced,
 * and the loop moves on to the next item.
 */
using System;
using System.Collections.Generic;
using Zaltenor.Toys;
using Zaltenor.Mail;
using System.IO;
using System.Windows.Forms;

namespace Zaltenor.MV.Actions
{
    public class ActionDeleteMail : Zaltenor.Toys.Action
    {
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(ActionDeleteMail));
        private ICollection<MailLink> msgs;
        private bool withRecycleBin = true;

        public ActionDeleteMail(ICollection<MailLink> items, bool withRecycleBin) :
            base(Localizer.Action_DeleteMail_Name, Localizer.Action_DeleteMail_Description)
        {
            this.msgs = items;
            this.withRecycleBin = withRecycleBin;
        }

        protected override void DoWork()
        {
            // An empty collection returns without a prompt and leaves Canceled unchanged.
            if (this.msgs.Count <= 0) return;
            DialogResult res = NotifyBox.ShowQuestion(string.Format(Localizer.Action_DeleteMail_Ask, this.msgs.Count), System.Windows.Forms.MessageBoxButtons.YesNo);
            if (res == DialogResult.No)
            {
                Canceled = true;
                return;
            }
            Zaltenor.Forms.ProgressForm prForm = new Zaltenor.Forms.ProgressForm();
            prForm.CancelEnabled = true;
            prForm.Delayed = false;
            prForm.Show();
            try
            {
                int itemNo = 0;
                foreach (MailLink item in this.msgs)
                {
                    itemNo++;

                    // The container check runs per item inside the loop, so any files before the
                    // first container item have already been deleted when the run stops here.
                    if (item.SourceFormat == MailFileFormat.OutlookMailPack || item.SourceFormat == MailFileFormat.PstNative || item.SourceFormat == MailFileFormat.VaultNative || Helper.IsMailContainer(item.SourcePath))
                    {
                        NotifyBox.ShowQuestion(Localizer.Action_DeleteMail_NotSingle, MessageBoxButtons.OK);
                        Canceled = true;
                        return;
                    }

                    try
                    {
                        // The recycle-bin path goes through the Visual Basic FileSystem helper,
                        // which can show its own error dialog; File.Delete removes the file
                        // permanently.
                        if(withRecycleBin)
                            Microsoft.VisualBasic.FileIO.FileSystem.DeleteFile(item.SourcePath,
                                Microsoft.VisualBasic.FileIO.UIOption.OnlyErrorDialogs, Microsoft.VisualBasic.FileIO.RecycleOption.SendToRecycleBin);
                        else
                            File.Delete(item.SourcePath);
                    }
                    catch (Exception e)
                    {
                        // The failure is only traced, so the remaining items are still processed.
                        Tracer.TraceException(e, true);
                    }

                    // A true result from Progress ends the loop early without setting Canceled,
                    // unlike the container stop above.
                    if (prForm.Progress(this.msgs.Count, itemNo, item.SourcePath))
                    {
                        break;
                    }
                }
            }
            finally
            {
                // Runs on every exit, including the early return for container items, so the
                // progress form never stays open.
                prForm.Close();
            }
        }
    }
}
