using System;
using App.Localization;
using Zaltenor.Mail;
using Zaltenor.MV.Mail;
using Zaltenor.Toys;
using log4net;
using Redemption;
using System.Runtime.InteropServices;
using MailDex.Lib.Readers;
using System.IO;

namespace Zaltenor.MV.Actions
{
    /// <summary>
    /// Builds a reply, reply-all or forward of a mail with Redemption and saves it as an EML file.
    /// The mail is first saved to a temporary file, which Redemption opens as an MSG message. The
    /// created reply is saved as an MSG in another temporary folder, and that file is read back and
    /// written out again as EML next to it. All COM objects Redemption hands out are released in a
    /// finally block.
    /// </summary>
    public class ActionReplyAndForwardEx : Zaltenor.Toys.Action
    {
        #region Fileds
        private static readonly ILog log = LogManager.GetLogger(typeof(ActionReplyAndForwardEx));
        private MailHeader mail;
        private bool toAll;

        /// <summary>
        /// Reply with toAll set gives reply-all, Reply alone gives reply, and any other value gives
        /// a forward.
        /// </summary>
        public ActionType actionType;
        #endregion

        #region ctor
        public ActionReplyAndForwardEx(MailHeader header, bool toAll)
            : base(Localizer.Action_Reply_Name, Localizer.Action_Reply_Description)
        {
            this.mail = header;
            this.toAll = toAll;
        }
        #endregion 

        #region Protected methods

        /// <summary>
        /// Creates a reply/forward of the message and saves it as EML
        /// </summary>
        protected override void DoWork()
        {
            // will store path to MSG file from where we create mail reply
            String filePath = this.SaveMailToTemp(this.mail);
            String replyPath = this.CreateReply(filePath);
            saveReplyAsEML(replyPath);
        }

        /// <summary>
        /// Returns the path of the temporary MSG file that holds the new reply or forward.
        /// </summary>
        private string CreateReply(string filePath)
        {
            Redemption.RDOSession RDOSession = null;
            RDOMail msgOpen_RDOMail = null;
            RDOMail mailReply_RDOMail = null;
            try {
                RDOSession = RedemptionLoader.new_RDOSession();
                // Logon runs only when the new session is not already logged on; all its arguments
                // are left as Type.Missing.
                if (!RDOSession.LoggedOn)
                {
                    RDOSession.Logon(System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing);
                }

                msgOpen_RDOMail = RDOSession.GetMessageFromMsgFile(filePath, false); // false: If True opens in Read Only mode

                if(this.actionType == ActionType.Reply && toAll) {
                    mailReply_RDOMail = msgOpen_RDOMail.ReplyAll();
                } else if(this.actionType == ActionType.Reply) {
                    mailReply_RDOMail = msgOpen_RDOMail.Reply();
                } else {
                    mailReply_RDOMail = msgOpen_RDOMail.Forward();
                }

                // Each call creates its own temp folder, and a random file name with the extension
                // from GetText167 keeps the file unique.
                string filePathTemp = Path.Combine(TempFolder.CreateFolder(), Path.GetRandomFileName()) + StringTable.GetText167();
                mailReply_RDOMail.SaveAs(filePathTemp, Redemption.rdoSaveAsType.olMSG);
                return filePathTemp;
            } finally {
                // Each COM object is released explicitly in the finally block, whether or not the
                // reply succeeded, and the session last of all.
                if(msgOpen_RDOMail != null) {
                    Marshal.ReleaseComObject(msgOpen_RDOMail);
                    msgOpen_RDOMail = null;
                }
                if(mailReply_RDOMail != null) {
                    Marshal.ReleaseComObject(mailReply_RDOMail);
                    mailReply_RDOMail = null;
                }
                if(RDOSession != null) {
                    Marshal.ReleaseComObject(RDOSession);
                    RDOSession = null;
                }
            }
        }

        /// <summary>
        /// Reads the saved MSG back and writes it as EML at the same path plus the extension from
        /// GetText166, returning that new path.
        /// </summary>
        public string saveReplyAsEML(string msgPath) {
            using (IReader reader = ReaderFactory.GetReader(msgPath)) {
                using (Zaltenor.MV.Mail.MessageMailItem mailItem = new Zaltenor.MV.Mail.MessageMailItem(
                  reader.ReadMessage(string.Empty), msgPath)) {
                string newTemporaryOutputPath = msgPath + StringTable.GetText166();
                ((IMailItem)mailItem).SaveToEML(newTemporaryOutputPath);
                return newTemporaryOutputPath;
                }
            }
        }

        /// <summary>
        /// Saves the mail into a fresh temp folder under a random name and returns the path;
        /// CreateReply opens this file as an MSG.
        /// </summary>
        private string SaveMailToTemp(MailHeader mail)
        {
            using (IMailItem imailItem = new MessageMailItem(mail))
            {
                string tempFolder = TempFolder.CreateFolder();
                string temporaryOutputPath = System.IO.Path.Combine(tempFolder, System.IO.Path.GetRandomFileName());
                imailItem.Save(temporaryOutputPath);
                return temporaryOutputPath;
            }
        }

        #endregion
    }
}
