/*
 * Opens a single mail in its own window owned by the main form by wrapping the link as a
 * MessageMailItem, and traces any failure instead of throwing it.
 */
using Zaltenor.MV.Mail;
using Zaltenor.MV.Ribbon;
using Zaltenor.Toys;
using System;
using System.Windows.Forms;

namespace Zaltenor.MV.Actions
{
    public class ActionOpenSeparate : Zaltenor.Toys.Action
    {
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(ActionOpenSeparate));

        Zaltenor.Mail.MailLink mail = null;

        public ActionOpenSeparate(Zaltenor.Mail.MailLink link) :
            base(Localizer.Action_OpenMail_Name, Localizer.Action_OpenMail_Description)
        {
            mail = link;
        }

        protected override void DoWork()
        {
            try
            {
                // The link is cast with as, so a MailLink that is not a MailHeader is passed on as
                // null.
                MailFormInNewWindowEx.DisplayEmail(new MessageMailItem(mail as Zaltenor.Mail.MailHeader), Context.MainForm);
            }
            catch (Exception ex)
            {
                Tracer.TraceException(ex, true);
            }
        }
    }
}
