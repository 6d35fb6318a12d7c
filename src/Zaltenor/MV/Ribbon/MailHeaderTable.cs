/*
 * Wraps a BindingList of mail headers for the grid. Each edit switches off the list's per-item
 * change events, makes its changes, and then calls Refresh once, which sends a single reset to the
 * grid and raises Changed. Begin saves the current length in beginCount. Rollback trims the list
 * back to that length and Commit forgets it, and both finish with Refresh.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Zaltenor.Mail;

namespace Zaltenor.MV.Ribbon
{
    /// <summary>
    /// The mail list behind the Mail module's grid. Each change refreshes the grid once (a batch of
    /// headers added together, one refresh). Begin marks the point that Rollback returns the list
    /// to; Commit drops the mark.
    /// </summary>
    public class MailHeaderTable : IMailTable
    {
        private readonly BindingList<MailHeader> list = new BindingList<MailHeader>();
        /// <summary>
        /// Holds the list length saved by Begin; -1 means no mark is set, and in that state
        /// Rollback removes nothing.
        /// </summary>
        private int beginCount = -1;

        /// <summary>The list the grid binds to.</summary>
        public IBindingList BindingList
        {
            get { return list; }
        }

        /// <summary>Raised after the list changed and the grid was refreshed.</summary>
        public event System.EventHandler Changed;

        public int Count
        {
            get { return list.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Begin()
        {
            beginCount = list.Count;
        }

        public void Commit()
        {
            beginCount = -1;
            Refresh();
        }

        public void Rollback()
        {
            // Items are removed from the end down to the saved length, so only headers added after
            // Begin go. Example: Begin at 3 items, then 2 added, gives 5; the loop removes indexes
            // 4 and 3 and leaves 3.
            if (beginCount >= 0)
            {
                list.RaiseListChangedEvents = false;
                while (list.Count > beginCount)
                    list.RemoveAt(list.Count - 1);
            }
            beginCount = -1;
            Refresh();
        }

        public void Add(MailHeader[] headers)
        {
            // A null array throws from foreach after events are already off; events stay off until
            // a later Refresh.
            list.RaiseListChangedEvents = false;
            foreach (MailHeader header in headers)
                list.Add(header);
            Refresh();
        }

        public void Add(MailHeader item)
        {
            Add(new MailHeader[] { item });
        }

        public void Clear()
        {
            list.RaiseListChangedEvents = false;
            list.Clear();
            // After a clear, a set mark drops to 0, so a later Rollback removes everything added
            // since the clear; a mark of 0 or -1 is unchanged.
            if (beginCount > 0)
                beginCount = 0;
            Refresh();
        }

        public bool Contains(MailHeader item)
        {
            return list.Contains(item);
        }

        public void CopyTo(MailHeader[] array, int arrayIndex)
        {
            list.CopyTo(array, arrayIndex);
        }

        public bool Remove(MailHeader item)
        {
            list.RaiseListChangedEvents = false;
            bool removed = list.Remove(item);
            Refresh();
            return removed;
        }

        public IEnumerator<MailHeader> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return list.GetEnumerator();
        }

        private void Refresh()
        {
            // Events are switched back on before ResetBindings, because a reset raised while they
            // are off would not reach the grid.
            list.RaiseListChangedEvents = true;
            list.ResetBindings();
            if (Changed != null)
                Changed(this, System.EventArgs.Empty);
        }
    }
}
