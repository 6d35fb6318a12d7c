// Stand-in for Windows.UI.ViewManagement.UISettings of the Windows Runtime (only on Windows): the
// text scale factor the main window sizes its font by. This machine has no such system setting,
// so the text keeps its size (factor 1).
namespace Windows.UI.ViewManagement
{
    public sealed class UISettings
    {
        public double TextScaleFactor
        {
            get { return 1.0; }
        }
    }
}
