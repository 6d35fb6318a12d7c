/*
 * Item kinds as Redemption numbers them; olMailItem is 0, so default(rdoItemType) is the mail
 * item.
 */
namespace Redemption
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("FCFEEF49-5512-4E77-92D5-281720DED7B3")]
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
