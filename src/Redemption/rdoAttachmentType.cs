/*
 * Attachment kinds as Redemption numbers them.
 */
namespace Redemption
{
    using System.Runtime.InteropServices;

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
