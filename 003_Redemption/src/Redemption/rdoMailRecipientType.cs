/*
 * Recipient roles; olOriginator is 0, so default(rdoMailRecipientType) is the originator, not To.
 */
namespace Redemption
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("2d5e2d34-bed5-4b9f-9793-a31e26e6806e", "Redemption.rdoMailRecipientType")]
    public enum rdoMailRecipientType
    {
        olOriginator = 0,
        olTo = 1,
        olCC = 2,
        olBCC = 3
    }
}
