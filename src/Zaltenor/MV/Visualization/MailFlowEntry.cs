using System;

namespace Zaltenor.MV.Visualization
{
    /// <summary>
    /// One address of the mail-flow report and how many mails it sent to each address of the
    /// report. Entries are found by address, whatever its case.
    /// </summary>
    internal class MailFlowEntry
    {
        public string Email { get; set; }

        public int[] Counts { get; set; }

        public override bool Equals(object obj)
        {
            MailFlowEntry other = obj as MailFlowEntry;
            return other != null && string.Equals(Email?.Trim(), other.Email?.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(Email?.Trim() ?? string.Empty);
        }
    }
}
