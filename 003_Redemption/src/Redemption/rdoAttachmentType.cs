/*
 * Attachment kinds as Redemption numbers them.
 */
namespace Redemption
{
    using System.Runtime.InteropServices;

    [TypeIdentifier("2d5e2d34-bed5-4b9f-9793-a31e26e6806e", "Redemption.rdoAttachmentType")]
    public enum rdoAttachmentType
    {
        olByValue = 1,
        olByReference = 4,
        olEmbeddedItem = 5,
        olOLE = 6,
        /// <summary>
        /// olByWebReference and olOneDrive share 7, so they compare equal.
        /// </summary>
        olByWebReference = 7,
        olOneDrive = 7
    }
}
