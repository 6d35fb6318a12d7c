/*
 * Parameterless handler type for the Outlook sync object's end event, from the Outlook interop.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using System.Runtime.InteropServices;

    public delegate void SyncObjectEvents_SyncEndEventHandler();
}
