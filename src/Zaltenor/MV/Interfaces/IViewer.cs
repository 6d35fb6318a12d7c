using Zaltenor.Mail;
using Zaltenor.Toys;

namespace Zaltenor.MV.Interfaces
{
    /// <summary>
    /// The application's main window as AppContext and the actions use it.
    /// </summary>
    public interface IViewer
    {
        IViewerStatus ViewerStatus { get; }

        /// <summary>The mail list shown, or null when another module is shown.</summary>
        IMailTable MailList { get; }

        void Init();

        void Run();

        void Done();

        void ScheduleJob(IJob job);

        void RestoreLastFolderPosition();
    }

    /// <summary>
    /// The status bar of the main window.
    /// </summary>
    public interface IViewerStatus
    {
        void SetProgressStatus(long total, long step);
    }

    /// <summary>
    /// A view whose items can be chosen (ChosenEventArgs).
    /// </summary>
    public interface IEnumeratableView
    {
    }

    /// <summary>
    /// How the items of an IEnumeratableView were chosen (ChosenEventArgs).
    /// </summary>
    public enum ChosenType
    {
    }
}
