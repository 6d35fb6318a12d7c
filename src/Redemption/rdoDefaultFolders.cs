/*
 * Numbers the standard folders that GetDefaultFolder can return by kind; the values come from the
 * COM library and are not sequential.
 */
namespace Redemption
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("0710311C-A3F3-4CF1-9407-87439D38C544")]
    public enum rdoDefaultFolders
    {
        /// <summary>
        /// The values are not contiguous: 0x2345 to 0x2348 sit beside 3 to 30, so casting an
        /// arbitrary int can yield an unnamed value.
        /// </summary>
        olFolderArchive = 0x2347,
        olFolderAllItemsSearch = 0x2348,
        olFolderCalendar = 9,
        olFolderConflicts = 0x13,
        olFolderContacts = 10,
        olFolderDeletedItems = 3,
        olFolderDrafts = 0x10,
        olFolderInbox = 6,
        olFolderJournal = 11,
        olFolderJunk = 0x17,
        olFolderLocalFailures = 0x15,
        olFolderManagedEmail = 0x1d,
        olFolderNotes = 12,
        olFolderOutbox = 4,
        olFolderRssSubscriptions = 0x19,
        olFolderSentMail = 5,
        olFolderServerFailures = 0x16,
        olFolderSuggestedContacts = 30,
        olFolderSyncIssues = 20,
        olFolderTasks = 13,
        olFolderToDo = 0x1c,
        olPublicFoldersAllPublicFolders = 0x12,
        olPublicFoldersFavorites = 0x2345
    }
}
