/*
 * Item kinds as Redemption numbers them; olMailItem is 0, so default(rdoItemType) is the mail
 * item.
 */
namespace Redemption
{
    using System;
    using System.Runtime.InteropServices;

    [TypeIdentifier("2d5e2d34-bed5-4b9f-9793-a31e26e6806e", "Redemption.rdoItemType"), Guid("FCFEEF49-5512-4E77-92D5-281720DED7B3")]
    public enum rdoItemType
    {
        olAppointmentItem = 1,
        olContactItem = 2,
        olDistributionListItem = 7,
        olJournalItem = 4,
        olMailItem = 0,
        olNoteItem = 5,
        olPostItem = 6,
        olTaskItem = 3
    }
}
