using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Zaltenor.MV;
using AppContext = Zaltenor.MV.AppContext;
using Zaltenor.Toys;

namespace MailViewer
{
    /// <summary>
    /// The program's start.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            // A start with paths alone (no switch) while the main window already runs hands the
            // paths to that window and ends.
            if (args.Length > 0 && Array.TrueForAll(args, a => !a.StartsWith("-")) && HandToRunningWindow(args))
            {
                return;
            }

            try
            {
                AppContext.InitContext();
                AppContext.InitCommandLineProcessor();
                AppContext.CommandLine.Run(args);
            }
            catch (CriticalException ex)
            {
                Tracer.TraceException(ex);
                NotifyBox.ShowError(ex.Message);
                Environment.ExitCode = -2;
            }
            catch (ErrorException ex)
            {
                Tracer.TraceException(ex);
                NotifyBox.ShowError(ex.Message);
                Environment.ExitCode = -1;
            }
        }

        /// <summary>
        /// Sends each path to the main window of another running instance by WM_COPYDATA.
        /// </summary>
        /// <returns>true when a running window took the paths</returns>
        private static bool HandToRunningWindow(string[] paths)
        {
            Process current = Process.GetCurrentProcess();
            foreach (Process other in Process.GetProcessesByName(current.ProcessName))
            {
                if (other.Id == current.Id || other.MainWindowHandle == IntPtr.Zero)
                {
                    continue;
                }
                foreach (string path in paths)
                {
                    IntPtr text = Marshal.StringToHGlobalUni(path);
                    try
                    {
                        Win32.CopyDataStruct data = new Win32.CopyDataStruct();
                        data.cbData = (path.Length + 1) * 2;
                        data.lpData = text;
                        Win32.SendMessage(other.MainWindowHandle, Win32.WM_COPYDATA, current.MainWindowHandle, ref data);
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(text);
                    }
                }
                return true;
            }
            return false;
        }
    }
}
