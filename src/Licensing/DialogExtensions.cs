/*
 * Shows a form modally after yielding once, and returns Cancel without showing it if the form was
 * disposed during that yield.
 */
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Licensing
{
    internal static class DialogExtensions
    {
        public static async Task<DialogResult> ShowDialogAsync(this Form form)
        {
            await Task.Yield();
            if (form.IsDisposed)
            {
                return DialogResult.Cancel;
            }
            return form.ShowDialog();
        }
    }
}
