/*
 * Finishes application startup. It hides the splash screen, brings the main form forward and runs
 * a license check. It then starts the updater on a thread-pool thread and either opens the paths
 * passed on the command line or restores the explorer's last folder. If the saved start folder
 * names a PST file and PST loading at startup is off, the setting is first cut back to that file's
 * directory, so the restore lands beside the PST rather than inside it. Any exception is logged
 * and thrown again.
 */
using System;
using Zaltenor.Mail;
using Zaltenor.MV.Forms;
using Zaltenor.Toys;
using System.Diagnostics;
using MailIndexer;
using MailIndexer.Indexing;
using log4net;
using System.Threading;

namespace Zaltenor.MV.Actions
{
	public class ActionAppPostStart : Zaltenor.Toys.Action
	{
        private static readonly ILog Log = LogManager.GetLogger(typeof(ActionAppPostStart));
		
		public ActionAppPostStart() : base (Localizer.ActionAppPostStart_ActionAppPostStart_Application_almost_started___)
		{
            base.Image = global::Licensing.LocalizedResources.Image04();
		}

		protected override void DoWork()
		{
            try
            {
                SplashScreen.HideIt();
                Log.Debug("1");
                if (Context.MainForm != null)
                    Context.MainForm.Activate();

                new global::Licensing.LicenseCheckAction().Run();
                // The update runs on a pool thread, so this method does not wait for it. NoErrors
                // is true only while Updater.Run executes and is reset to false afterwards.
                ThreadPool.QueueUserWorkItem
                    ((WaitCallback)delegate (Object state)
                    {
                        Updater.NoErrors = true;
                        Updater.Run();
                        Updater.NoErrors = false;
                    });
                Log.Debug("2");

                if (AppContext.CommandLine.CommValueList.Count > 0)
                {
                    Log.Debug("3");
                    // The `as` cast gives null when the main form is not a MainForm2. Calling
                    // GetOpenFileHandler on null then throws, and that exception is logged and
                    // rethrown by the catch below.
                    var dest = (Context.MainForm as global::MailViewer.MainForm2).GetOpenFileHandler();
                    new ActionOpenPaths(AppContext.CommandLine.CommValueList, dest) { OpenFromCommandLine = true }.Run();
                    Log.Debug("4");
                }
                else if (!AppContext.Settings.LoadPSTAtStartUp
                    && Helper.GetFileTypeByExtension(AppContext.Settings.ExplorerStartFolder) == MailFileFormat.PST)
                {
                    Log.Debug("5");

                    MailContainerPath mc = MailContainerPath.Parse(AppContext.Settings.ExplorerStartFolder);
                    // Parse may return null, and then the setting itself is taken as the file
                    // path. A start folder ending in archive.pst becomes the folder that holds
                    // archive.pst.
                    string st = mc == null ? AppContext.Settings.ExplorerStartFolder : mc.FilePath;

                    AppContext.Settings.ExplorerStartFolder = System.IO.Path.GetDirectoryName(st);
                    AppContext.Viewer.RestoreLastFolderPosition();
                    Log.Debug("6");

                }
                else
                {
                    Log.Debug("7");
                    AppContext.Viewer.RestoreLastFolderPosition();
                    Log.Debug("8");
                }
            }
            catch(Exception ex)
            {
                Log.Error("Error in AppPostStart Action.", ex);
                throw ex;
            }
        }
    }

}
