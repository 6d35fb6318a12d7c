/*
 * Parameterless handler type for the Outlook sync object's end event, embedded from interop.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.SyncObjectEvents_SyncEndEventHandler")]
    public delegate void SyncObjectEvents_SyncEndEventHandler();
}
