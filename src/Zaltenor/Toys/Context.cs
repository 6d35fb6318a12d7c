/*
 * Zaltenor.Toys.Context: process-wide state of the program shared by its libraries.
 */
using System;
using System.Windows.Forms;

namespace Zaltenor.Toys
{
    public static class Context
    {
        /// <summary>Set when the program runs from the command line: no dialogs are shown.</summary>
        public static bool ConsoleMode { get; set; }

        /// <summary>Set when the controls are hosted by a designer.</summary>
        public static bool DesignMode { get; set; }

        /// <summary>The main window, owner of the message boxes; the first open form when unset.</summary>
        public static Form MainForm
        {
            get
            {
                if (_mainForm == null && Application.OpenForms.Count > 0)
                    return Application.OpenForms[0];
                return _mainForm;
            }
            set { _mainForm = value; }
        }
        private static Form _mainForm;

        public static string DateFormat { get; set; } = "g";

        private static bool _initialized;

        /// <summary>
        /// Sets the mode and, once, routes the errors that reach the UI thread's message loop to
        /// the crash report (NotifyBox.ShowCritical).
        /// </summary>
        public static void Init(bool consoleMode)
        {
            ConsoleMode = consoleMode;
            DesignMode = false;
            if (!_initialized)
            {
                _initialized = true;
                Application.ThreadException += (sender, e) =>
                {
                    Tracer.TraceException(e.Exception, ErrorLevel.Severe);
                    NotifyBox.ShowCritical(e.Exception.Message, e.Exception.ToString());
                };
            }
        }

        /// <summary>Lets the UI thread process its pending messages.</summary>
        public static void Yield()
        {
            if (!ConsoleMode)
                Application.DoEvents();
        }
    }
}
