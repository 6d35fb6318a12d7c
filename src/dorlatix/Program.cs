/*
 * Starts the application on the main thread. It forces the invariant culture, hooks a process-wide
 * handler that shows unhandled exceptions in a message box, and logs a start line. It then creates
 * the maximized MDI parent form, registers DevExpress skins, applies the saved skin or a default,
 * and runs the message loop until that form closes.
 */
using System.Threading;
using System;
using System.IO;
using System.Windows.Forms;
using dorlatix.utils;
using DevExpress.XtraEditors;
using System.Globalization;
using DevExpress.Skins;
using DevExpress.LookAndFeel;
using System.Linq;

namespace dorlatix
{
    static partial class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // The invariant culture keeps number and date formatting independent of the user's
            // regional settings, so DateTime.Now.ToString() in AppendLog yields the MM/dd/yyyy
            // HH:mm:ss pattern. Only this thread is changed; new threads start with the system
            // culture.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
            Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
            AppDomain currentDomain = AppDomain.CurrentDomain;
            currentDomain.UnhandledException += new UnhandledExceptionEventHandler(MyHandler);
            // Both calls must come before the first window is created, which happens when
            // FormParent is constructed inside the try block.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            AppendLog("MailIndexer starting");



            try
            {
                MakeSurePingWin32Works();
                Form mdiParent = new FormParent();
                mdiParent.WindowState = FormWindowState.Maximized;
                DevExpress.UserSkins.OfficeSkins.Register();
                DevExpress.XtraGrid.GridSkins.RegisterXtraGridSkins();
                DevExpress.Skins.SkinManager.EnableFormSkins();
                DevExpress.Skins.SkinManager.EnableMdiFormSkins();
                var skinName = DXUtilities.GetSkinName();
                // A missing saved name, or one not found in the list from CommonSkins.GetSkins(),
                // falls back to DXUtilities.DEFAULT_SKIN.
                if (skinName == null || !DevExpress.Skins.CommonSkins.GetSkins().Contains(skinName))
                    skinName = DXUtilities.DEFAULT_SKIN;
                UserLookAndFeel.Default.SetSkinStyle(skinName);
                Application.Run(mdiParent);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show("Exception: " + ex);
            }
        }

        static void MyHandler(object sender, UnhandledExceptionEventArgs args)
        {
            Exception e = (Exception)args.ExceptionObject;
            XtraMessageBox.Show("Unexpected error: " + e.ToString());
        }

        // simple logging; this will help troubleshoot loads issues that are very early in the process
        private static void AppendLog(string message)
        {
            try
            {
                string s = DateTime.Now.ToString() + " MailIndexer: " + message + "\n";
                // Any failure here, including one while obtaining the log path, is swallowed by
                // the empty catch, so logging can never stop startup.
                File.AppendAllText(PSTReader.Instance().logfilePath, s);
            }
            catch
            {
            }
        }
    }
}
