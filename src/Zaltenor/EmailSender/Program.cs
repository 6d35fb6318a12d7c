/*
 * Loads a companion executable from this helper's own folder, then reads seven positional
 * arguments: the mail client kind, the action, the attachment format, the recipient, the subject
 * and two flags. It passes them to EmailSendHelper, which replies or forwards through the chosen
 * client. Main calls Init before RealMain, so the assembly load happens before any argument is
 * parsed. Once past the argument count check, every run ends by closing the helper and killing the
 * current process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Zaltenor.Mail;
using Zaltenor.MailDex;
using Zaltenor.Toys;
using Zaltenor.MV.Actions;
using MailDex.Lib.License;

namespace Zaltenor.EmailSender
{
    class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            LicenseManager.LicenseInfo = new LicenseInfo
            {
                LicenseKey = "XXXXX-XXXXX-XXXXX-XXXXX-XXXXXX",
            };

            try
            {
                // An eighth argument, when present, names the executable to load; with fewer, the
                // default name is used. Example: args[7] = "Foo" loads Foo.exe, or Foo32.exe in a
                // 32-bit process.
                if (args.Count() >= 8)
                {
                    // 8 поля
                    // kind of client
                    // action
                    // AttachmentFileFormat
                    // emailAddressTo
                    // emailAddressSubject
                    // AddOriginalEmailAsAttachment
                    // ClearAttachment
                    // +ExecutableName
                    Init(args[7]);
                }
                else
                {
                    Init("MailDex");
                }

                RealMain(args);
            }
            catch (Exception ex)
            {
                // In practice only Init's load failures arrive here, because RealMain catches its
                // own parsing and sending errors.
                throw new WarningException("EmailSender.Main", ex);
            } // try 
        } // Main

        private static bool Init(string executableName = "MailDex")
        {
            bool ret = true;
            string executableFileName = string.Empty;
            // IntPtr.Size is 4 in a 32-bit process, which appends "32": "X" becomes X32.exe,
            // otherwise X.exe.
            executableFileName = string.Format("{0}{1}.exe", executableName, IntPtr.Size == 4 ? "32" : string.Empty);

            // The first command-line element is the running program's path, so the executable must
            // sit beside this helper.
            string directory = Path.GetDirectoryName(Environment.GetCommandLineArgs()[0]);
            string fullPath = Path.Combine(directory, executableFileName);

            try
            {
                // Only the load matters; the returned reference isn't used afterwards.
                Assembly assembly = Assembly.LoadFrom(fullPath);
            }
            catch (Exception ex)
            {
                // A missing or unloadable file is rethrown with its full path in the message.
                throw new WarningException("EmailSender.Init. Can't load " + fullPath, ex);
            }
            return ret;
        }

        static private void RealMain(string[] args)
        {
            // With fewer than seven arguments nothing is parsed and the process isn't killed here,
            // so Main returns normally.
            if (args.Count() < 7)
                return;

            EmailSendHelper emailSendHelper = null;
            try
            {
                // Enum.Parse accepts member names or numeric strings and throws on anything else;
                // the catch below absorbs that, so nothing is sent.
                DefaultMailClient defaultMailClient = (DefaultMailClient)Enum.Parse(typeof(DefaultMailClient), args[0]);
                ActionType action = (ActionType)Enum.Parse(typeof(ActionType), args[1]);
                MailFileFormat attachmentFileFormat = (MailFileFormat)Enum.Parse(typeof(MailFileFormat), args[2]);
                string emailAddressTo = args[3];
                string emailAddressSubject = args[4];
                // Convert.ToBoolean accepts "True" or "False" in any case; other text throws
                // FormatException.
                bool addOriginalEmailAsAttachment = Convert.ToBoolean(args[5]);
                bool clearAttachment = Convert.ToBoolean(args[6]);
                emailSendHelper = new EmailSendHelper(action, attachmentFileFormat, emailAddressTo, emailAddressSubject,
                                                      addOriginalEmailAsAttachment, clearAttachment,
                                                      defaultMailClient);
                // MAPI and MailTo get their own paths; every other client value falls to
                // ReplyBySimpleMAPI.
                if (defaultMailClient == DefaultMailClient.MAPI) emailSendHelper.ReplyByMAPI();
                else if (defaultMailClient == DefaultMailClient.MailTo) emailSendHelper.ReplyByMailTo();
                else emailSendHelper.ReplyBySimpleMAPI();
            }
            catch (Exception)
            {
            }
            finally
            {
                // The helper is null if parsing failed before it was built, so Close runs only
                // after construction.
                if (emailSendHelper != null) emailSendHelper.Close();

                // Killing the process means RealMain never returns to Main once past the argument
                // count check.
                System.Diagnostics.Process
                                .GetCurrentProcess()
                                .Kill();
            }
        } // RealMain
    } // class Program
} // namespace Zaltenor.EmailSender
