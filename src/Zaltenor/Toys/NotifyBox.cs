/*
 * Zaltenor.Toys.NotifyBox: message boxes raised by the libraries. The UI (Zaltenor.Forms.Context.Init)
 * answers NotifyMessage / NotifyCritical; without a handler, or in console mode, the text goes to
 * the console and the first button's answer is returned.
 */
using System;
using System.Windows.Forms;

namespace Zaltenor.Toys
{
    /// <summary>
    /// Carries one message box request to the NotifyMessage handler. The handler writes its answer
    /// into Result, and ShowMessage returns that.
    /// </summary>
    public class NotifyMessageEventArgs : EventArgs
    {
        public IWin32Window Owner { get; set; }
        public string Message { get; set; }
        public string Caption { get; set; }
        public MessageBoxButtons Buttons { get; set; }
        public MessageBoxIcon Icons { get; set; }
        /// <summary>
        /// Result is preset to the first button's answer. A handler that leaves it unset therefore
        /// returns that answer.
        /// </summary>
        public DialogResult Result { get; set; }
    }

    /// <summary>
    /// Carries a crash report request. The handler answers through NeedtoSend.
    /// </summary>
    public class NotifyCriticalEventArgs : EventArgs
    {
        public IWin32Window Owner { get; set; }
        public string Line { get; set; }
        public string Log { get; set; }
        public bool NeedtoSend { get; set; }
    }

    public static class NotifyBox
    {
        public static event EventHandler<NotifyMessageEventArgs> NotifyMessage;
        public static event EventHandler<NotifyCriticalEventArgs> NotifyCritical;

        public static DialogResult ShowMessage(string caption, string message, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // Owner is null in console mode and Context.MainForm otherwise. A null caption becomes
            // empty.
            var e = new NotifyMessageEventArgs
            {
                Owner = Context.ConsoleMode ? null : Context.MainForm,
                Message = message,
                Caption = caption ?? string.Empty,
                Buttons = buttons,
                Icons = icon,
                Result = FirstAnswer(buttons)
            };
            // Copying the event into a local keeps the null test and the call on the same
            // delegate, even if a handler is removed between them.
            var handler = NotifyMessage;
            // With no handler, or in console mode, the message goes to standard output and the
            // preset answer is returned. For example, YesNo gives Yes.
            if (handler == null || Context.ConsoleMode)
            {
                Console.WriteLine(message);
                return e.Result;
            }
            handler(null, e);
            return e.Result;
        }

        private static DialogResult FirstAnswer(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: return DialogResult.OK;
                case MessageBoxButtons.AbortRetryIgnore: return DialogResult.Abort;
                case MessageBoxButtons.YesNoCancel:
                case MessageBoxButtons.YesNo: return DialogResult.Yes;
                case MessageBoxButtons.RetryCancel: return DialogResult.Retry;
                // OK and any other button set give OK.
                default: return DialogResult.OK;
            }
        }

        public static DialogResult ShowError(string message, string caption = null, MessageBoxButtons buttons = MessageBoxButtons.OK)
        {
            // Localizer.Error is read on each call, so a language loaded later still applies.
            return ShowMessage(caption ?? Localizer.Error, message, buttons, MessageBoxIcon.Error);
        }

        public static DialogResult ShowWarning(string message, string caption = null, MessageBoxButtons buttons = MessageBoxButtons.OK)
        {
            return ShowMessage(caption ?? Localizer.Warning, message, buttons, MessageBoxIcon.Warning);
        }

        public static DialogResult ShowInfo(string message, string caption = null)
        {
            return ShowMessage(caption ?? Localizer.Information, message, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static DialogResult ShowQuestion(string message, MessageBoxButtons buttons)
        {
            // The caption is always the localized Question text; callers can't pass their own.
            return ShowMessage(Localizer.Question, message, buttons, MessageBoxIcon.Question);
        }

        /// <summary>Crash report: returns whether the user asked to send it.</summary>
        public static bool ShowCritical(string line, string log)
        {
            var handler = NotifyCritical;
            // With no handler, or in console mode, only the line goes to standard error, the log
            // is dropped, and the result is false.
            if (handler == null || Context.ConsoleMode)
            {
                Console.Error.WriteLine(line);
                return false;
            }
            // NeedtoSend starts false, so a handler that doesn't set it means the report is not
            // sent.
            var e = new NotifyCriticalEventArgs { Owner = Context.MainForm, Line = line, Log = log };
            handler(null, e);
            return e.NeedtoSend;
        }
    }
}
