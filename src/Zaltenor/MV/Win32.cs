using System;
using System.Runtime.InteropServices;

namespace Zaltenor.MV
{
    /// <summary>
    /// The window messages by which a second start hands its paths to the running main window
    /// (MainForm2.WndProc takes WM_COPYDATA).
    /// </summary>
    internal static class Win32
    {
        internal const int WM_COPYDATA = 74;

        /// <summary>
        /// COPYDATASTRUCT: lpData points at the path as a UTF-16 string.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct CopyDataStruct
        {
            public IntPtr dwData;
            public int cbData;
            public IntPtr lpData;
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        internal static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref CopyDataStruct lParam);
    }
}
