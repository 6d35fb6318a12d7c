/*
 * Replies to or forwards a mail by starting a separate add-in executable, chosen to match the
 * default mail client. The client is found through the mailto shell association and the registry.
 * For Outlook, or another client, the PE header of its executable decides between the Outlook
 * add-in for 32-bit programs and the store mail client add-in for the rest. The mail's identity
 * and options are passed as one argument string of decorated fields, and the action waits for the
 * add-in to exit. Any failure is traced as a warning, not shown to the user.
 */
using System;
using System.Diagnostics;
using System.Security;
using System.Text;
using App.Localization;
using Zaltenor.Mail;
using Zaltenor.Toys;
using Licensing;
using log4net;
using Microsoft.Win32;
using System.IO;

namespace Zaltenor.MV.Actions
{
    public class ActionReplyAndForward : Zaltenor.Toys.Action
    {
        #region Nested
        /// <summary>
        /// Machine values from the PE file header, used only to tell 32-bit executables from the
        /// rest.
        /// </summary>
        private enum PeMachineType : int
        {
            Unknown = 0,
            I386 = 332,
            IA64 = 512,
            Amd64 = 34404,
        }
        #endregion

        #region Private
        private static readonly ILog log = LogManager.GetLogger(typeof(ActionReplyAndForward));
        private MailHeader mail;
        private bool toAll;
        public ActionType actionType;

        private const string AppSysName_MS_Store_Mail_Client = "MSStoreMailClient";
        private const string AppSysName_Outlook = "Outlook";

        /// <summary>
        /// Decorator which puts a string into a CONSTANTS.ActionReplyAndForward_Decorator
        /// </summary>
        /// <param name="stInput"></param>
        /// <returns></returns>
        private string Decorator(string stInput)
        {
            // Wraps a value on both sides with the same decorator constant, so the add-in can find
            // each field even when the value contains spaces or separators.
            return CONSTANTS.ActionReplyAndForward_Decorator + stInput + CONSTANTS.ActionReplyAndForward_Decorator;
        }

        /// <summary>
        /// Reads the first 4096 bytes of an executable and returns the machine type from its PE
        /// header; a null or empty path counts as Amd64.
        /// </summary>
        private PeMachineType GetArchitecture(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
                return PeMachineType.Amd64;

            var bufferSize = 4096;
            byte[] buffer = new byte[bufferSize];
            using (Stream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                stream.Read(buffer, 0, bufferSize);
            }
            // Offset 0x3C of the DOS header holds the file offset of the PE signature.
            var peHeaderOffset = BitConverter.ToInt32(buffer, 0x3c);
            // The machine field comes right after the four-byte PE signature, hence the +4. The PE
            // header must lie within the first 4096 bytes read.
            var s = (PeMachineType)BitConverter.ToUInt16(buffer, peHeaderOffset + 4);

            return s;
        }

        #endregion

        #region ctor
        public ActionReplyAndForward(MailHeader header, bool toAll)
            : base(Localizer.Action_Reply_Name, Localizer.Action_Reply_Description)
        {
            this.mail = header;
            this.toAll = toAll;
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Opens email client with params to reply/forward the message
        /// </summary>
        protected async override void DoWork()
        {
            var devAddin = string.Empty;
            try
            {
                var mailClientName = StringTable.GetText44();
                var defaultMailClient = GetDefaultMailClient();
                // For Outlook, a missing executable or a non-32-bit one picks the store mail
                // client add-in; only a 32-bit Outlook uses the Outlook add-in.
                if (defaultMailClient == DefaultMailClient.OL)
                {
                    var path = new OfficeComponentsVersion().GetComponentPath(OfficeComponent.Outlook);
                    if (!System.IO.File.Exists(path))
                        mailClientName = AppSysName_MS_Store_Mail_Client;
                    else
                    {
                        if (PeMachineType.I386 == GetArchitecture(path))
                            mailClientName = AppSysName_Outlook;
                        else
                            mailClientName = AppSysName_MS_Store_Mail_Client;
                    }
                }
                else if (defaultMailClient == DefaultMailClient.WindowsMail)
                    mailClientName = AppSysName_Outlook;
                else
                {
                    // For other clients the registry gives the client name. CheckRegistry turns it
                    // into a path whose architecture is then checked the same way as Outlook's.
                    string path1 = GetDefaultMailClientFromRegistry();
                    var path = CheckRegistry(path1);
                    if (PeMachineType.I386 == GetArchitecture(path))
                        mailClientName = AppSysName_Outlook;
                    else
                        mailClientName = AppSysName_MS_Store_Mail_Client;
                }

                devAddin = string.Empty;
                if (AppSysName_MS_Store_Mail_Client == mailClientName)
                    devAddin = CONSTANTS.ActionReplyAndForward_DoWork_MSStoreMailClientAddin;
                else
                    devAddin = CONSTANTS.ActionReplyAndForward_DoWork_OutlookAddin;

                // Get Addin path
                var DevAddinPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Environment.GetCommandLineArgs()[0]), devAddin);

                // Eight fields are sent in a fixed order that the add-in has to read back the same
                // way: client kind, action type, source format, source path, entry id,
                // reply-to-all flag, plain-text body setting and this assembly's name. Each field
                // is decorated and followed by the separator.
                StringBuilder argumentsToAddin = new StringBuilder();
                argumentsToAddin.Append(Decorator(defaultMailClient.ToString()) + StringTable.GetText51());
                argumentsToAddin.Append(Decorator(actionType.ToString()) + StringTable.GetText51());
                argumentsToAddin.Append(Decorator(mail.SourceFormat.ToString()) + StringTable.GetText51());
                argumentsToAddin.Append(Decorator(mail.SourcePath) + StringTable.GetText51());
                argumentsToAddin.Append(Decorator(mail.EntryId) + StringTable.GetText51());
                argumentsToAddin.Append(Decorator(this.toAll.ToString()) + StringTable.GetText51());
                argumentsToAddin.Append(Decorator(AppContext.Settings.UsePlainTextBody.ToString()) + StringTable.GetText51());
                argumentsToAddin.Append(Decorator(this.GetType().Assembly.GetName().Name) + StringTable.GetText51());

                ProcessStartInfo startInfo = new ProcessStartInfo(DevAddinPath);
                startInfo.Domain = null;                    // null for current domain
                startInfo.UserName = null;                  // null for current user
                startInfo.Password = null;

                // UseShellExecute is off, so the add-in is started directly as a process rather
                // than through the shell.
                startInfo.UseShellExecute = false;
                startInfo.Arguments = argumentsToAddin.ToString();

                log.Debug(DevAddinPath + StringTable.GetText51() + startInfo.Arguments);
                // WaitForExit blocks until the add-in is done, so the action completes only after
                // the reply or forward has been handed over.
                using (var p = Process.Start(startInfo))
                    p.WaitForExit();
            }
            catch (Exception exceptionToRegister)
            {
                Tracer.TraceException(exceptionToRegister, false, ErrorLevel.Warning);
            }
        }

        #endregion

        /// <summary>
        /// Classifies the client by the lower-cased start of its mailto executable path against the
        /// outlook and thunderbird constants, then by the registry name against the Windows Mail
        /// constant; anything else is Other.
        /// </summary>
        private DefaultMailClient GetDefaultMailClient()
        {
            string directoryName = GetMailClientPath();
            if (directoryName.ToLower().StartsWith(CONSTANTS.ActionReplyAndForward_GetDefaultMailClient_outlook))
                return DefaultMailClient.OL;
            else if (directoryName.ToLower().StartsWith(CONSTANTS.ActionReplyAndForward_GetDefaultMailClient_thunderbird))
                return DefaultMailClient.Thunderbird;
            else if (GetDefaultMailClientFromRegistry() == CONSTANTS.ActionReplyAndForward_GetDefaultMailClient_WindowsMail)
                return DefaultMailClient.WindowsMail;
            else
                return DefaultMailClient.Other;
        }

        private string GetMailClientPath()
        {
            // Asks the shell which executable is associated with the mailto protocol.
            return ((IAssociationQuery)new AssociationQuery()).Query("mailto", AssociationFlags.Default, AssociationString.Executable);
        }

        /// <summary>
        /// Opens the ClassesRoot key formed from the mailto executable path plus a fixed suffix. It
        /// returns the value named by GetText44 when that is not blank. If only an application user
        /// model ID exists, it returns the Windows Mail constant. Otherwise it returns null, and
        /// null when the key is absent.
        /// </summary>
        private string GetDefaultMailClientFromRegistry()
        {
            string defaultMailCliend = GetMailClientPath();

            using (RegistryKey key1 = Registry.ClassesRoot.OpenSubKey(defaultMailCliend + CONSTANTS.ActionReplyAndForward_GetDefaultMailClientFromRegistry, false))
            {
                if (key1 == null)
                    return null;

                string str4 = key1.GetValue(StringTable.GetText44())?.ToString();
                if (!string.IsNullOrWhiteSpace(str4))
                    return str4;

                object obj = key1.GetValue(CONSTANTS.ActionReplyAndForward_GetDefaultMailClientFromRegistry_applicationUserModelID);
                if (obj != null)
                    return CONSTANTS.ActionReplyAndForward_GetDefaultMailClient_WindowsMail;

                return null;
            }
        }

        /// <summary>
        /// Exe path; example: C:\Program Files (x86)\Microsoft Office\Office16\OUTLOOK.exe
        /// </summary>
        /// <param name="exePath"></param>
        /// <returns></returns>
        private string CheckRegistry(string exePath)
        {
            // If the key is missing, the result stays at this default rather than null.
            string defaultMailClientSource = StringTable.GetText44();
            // The key under LocalMachine is built from a fixed prefix plus the given name; its
            // friendly name value is returned.
            using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(CONSTANTS.ActionReplyAndForward_CheckRegistry_SOFTWARE_ + exePath, false))
            if (key != null)
            {
                defaultMailClientSource = key.GetValue(CONSTANTS.ActionReplyAndForward_CheckRegistry_friendlyname).ToString();
            }

            return defaultMailClientSource;
        }
    }
}
