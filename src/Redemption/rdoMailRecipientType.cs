/*
 * Recipient roles; olOriginator is 0, so default(rdoMailRecipientType) is the originator, not To.
 */
namespace Redemption
{
    using System.Runtime.InteropServices;

    public enum rdoMailRecipientType
    {
        olOriginator = 0,
        olTo = 1,
        olCC = 2,
        olBCC = 3
    }
}
