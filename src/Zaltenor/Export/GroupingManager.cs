/*
 * Names each exported item and its attachment folder from the profile. FileNaming picks the
 * source file name, the subject, or the custom naming schema (PickString), whose <Name:Modifier>
 * tags TemplateParser fills from the item (the same tags and modifiers TagDemoParser shows as
 * samples); a backslash in the schema starts a subfolder. <Increment:0001> counts from its
 * modifier, one step per item (Next). Incrementor steps the last run of digits of a suffix.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Zaltenor.Export.PickControls;
using Zaltenor.Mail;
using Zaltenor.Toys;

namespace Zaltenor.Export
{
    public class GroupingManager : IGroupingManager
    {
        private readonly ExportProfile profile;
        /// <summary>
        /// This is passed on to each TemplateParser for its Sent, Received and Exported date tags.
        /// </summary>
        private readonly bool militaryTime;
        /// <summary>
        /// This counts the calls to Next, and the Increment tag adds this count to its start value.
        /// </summary>
        private int counter = 0;

        public GroupingManager(ExportProfile profile, bool militaryTime)
        {
            this.profile = profile;
            this.militaryTime = militaryTime;
        }

        /// <summary>How many items were named before the current one.</summary>
        public int Counter => counter;

        public string GetPlaceForItem(IMailItem item)
        {
            // When no FileNaming value is set, "Source" is used. Any value other than Subject or
            // Custom also falls through to the source file name without its extension.
            string naming = profile.MethodProperties.GetPropertyValue("FileNaming") ?? "Source";
            string name;
            if (naming.Equals("Subject", StringComparison.OrdinalIgnoreCase))
                name = item.Header.Subject ?? string.Empty;
            else if (naming.Equals("Custom", StringComparison.OrdinalIgnoreCase))
                name = new TemplateParser(item, this, militaryTime).Parse(profile.MethodProperties.GetPropertyValue("PickString") ?? string.Empty);
            else
                name = Path.GetFileNameWithoutExtension(((MailLink)item.Header).SourcePath ?? string.Empty);

            // Each part of the schema between backslashes is one folder name, the last one the file name.
            char[] invalid = Path.GetInvalidFileNameChars();
            // Both slash kinds split the name. Each part has its invalid characters replaced by
            // '_' and is trimmed, and its trailing dots are removed. Empty parts are dropped only
            // before the first kept part. For example, "Inbox\" gives "Inbox" and "", which join
            // to "Inbox\" and so end with a separator.
            List<string> parts = new List<string>();
            foreach (string part in name.Split('\\', '/'))
            {
                string p = ExportProfileHelper.ValidateName(part, invalid, '_').Trim().TrimEnd('.');
                if (p.Length > 0 || parts.Count > 0)
                    parts.Add(p);
            }
            // A name that reduces to nothing returns an empty string.
            if (parts.Count == 0)
                return string.Empty;
            return string.Join(Path.DirectorySeparatorChar.ToString(), parts.ToArray());
        }

        public void Next()
        {
            counter++;
        }

        public string GetPlaceForAttachments(string targetPath)
        {
            // With no target path, the attachments go to a new temporary folder.
            if (string.IsNullOrEmpty(targetPath))
                return TempFolder.CreateFolder();
            switch (profile.AttachmentPolicy)
            {
                case ExportAttachmentAction.InSameFolder:
                case ExportAttachmentAction.InSameFolderLink:
                    // For a target of C:\out\msg.eml, this gives C:\out.
                    return Path.GetDirectoryName(targetPath);
                case ExportAttachmentAction.InSubFolder:
                case ExportAttachmentAction.InSubFolderLink:
                    // For a target of C:\out\msg.eml, this gives C:\out\msg, a folder named after
                    // the stored file.
                    return Path.Combine(Path.GetDirectoryName(targetPath), Path.GetFileNameWithoutExtension(targetPath));
                default:
                    // Converted, embedded or included attachments are only passed through on their way into the document.
                    return TempFolder.CreateFolder();
            }
        }

        /// <summary>Steps a counter string: "_0000" gives "_0001", "_0009" gives "_0010", "_9999" wraps to "_0000".</summary>
        public static class Incrementor
        {
            public static string IncrementString(string value)
            {
                if (string.IsNullOrEmpty(value))
                    return "1";
                // Only the last run of digits is stepped. Trailing non-digits are skipped first,
                // so "a12b" becomes "a13b". A value without digits gets "1" appended, so "abc"
                // becomes "abc1".
                int end = value.Length;
                while (end > 0 && !char.IsDigit(value[end - 1]))
                    end--;
                if (end == 0)
                    return value + "1";
                int start = end;
                while (start > 0 && char.IsDigit(value[start - 1]))
                    start--;
                char[] digits = value.Substring(start, end - start).ToCharArray();
                // Digits are stepped from the right and a 9 carries into the next digit. "0009"
                // goes to "0010", and "9999" turns to "0000" because nothing widens it.
                for (int i = digits.Length - 1; i >= 0; i--)
                {
                    if (digits[i] < '9') { digits[i]++; break; }
                    digits[i] = '0';
                }
                return value.Substring(0, start) + new string(digits) + value.Substring(end);
            }

            /// <summary>The pattern stepped count times, keeping its width.</summary>
            public static string Add(string pattern, int count)
            {
                int end = pattern.Length;
                int start = end;
                // Only digits at the very end count. "abc" has none, so n stays 0, and adding 3
                // gives "abc3".
                while (start > 0 && char.IsDigit(pattern[start - 1]))
                    start--;
                long n = 0;
                if (start < end)
                    long.TryParse(pattern.Substring(start), out n);
                // PadLeft never truncates, so the width can grow. "0001" plus 5 gives "0006", but
                // "9999" plus 1 gives "10000". A digit run too long for a long leaves n at 0.
                string num = (n + count).ToString(CultureInfo.InvariantCulture).PadLeft(end - start, '0');
                return pattern.Substring(0, start) + num;
            }
        }

        /// <summary>Fills the tags of a naming schema from one item.</summary>
        public class TemplateParser
        {
            private readonly IMailItem item;
            private readonly GroupingManager owner;
            private readonly bool militaryTime;

            public TemplateParser(IMailItem item, GroupingManager owner, bool militaryTime)
            {
                this.item = item;
                this.owner = owner;
                this.militaryTime = militaryTime;
            }

            public string Parse(string text)
            {
                StringBuilder sb = new StringBuilder();
                int pos = 0;
                while (pos < text.Length)
                {
                    // Each '<' up to the next '>' is one tag, so "<a<b>" is read as a single tag.
                    // Text after an unmatched '<' is copied literally. For example,
                    // "<From:Email>_<Subject>" gives the sender address, then "_", then the
                    // subject.
                    int begin = text.IndexOf('<', pos);
                    int end = begin < 0 ? -1 : text.IndexOf('>', begin);
                    if (begin < 0 || end < 0)
                    {
                        sb.Append(text.Substring(pos));
                        break;
                    }
                    sb.Append(text.Substring(pos, begin - pos));
                    sb.Append(TagToText(text.Substring(begin, end - begin + 1)));
                    pos = end + 1;
                }
                return sb.ToString();
            }

            private static string Address(MailAddress a, string mod)
            {
                if (a == null)
                    return string.Empty;
                // The "Name" modifier falls back to the address when the name is empty. Any
                // modifier that is not recognized gives the address.
                if (mod == "Name")
                    return string.IsNullOrEmpty(a.Name) ? a.Address ?? string.Empty : a.Name;
                if (mod == "Name[Email]")
                    return (a.Name ?? string.Empty) + "[" + (a.Address ?? string.Empty) + "]";
                return a.Address ?? string.Empty;
            }

            private static string Addresses(MailAddresses list, string mod)
            {
                List<string> res = new List<string>();
                if (list != null)
                    foreach (MailAddress a in list)
                        res.Add(Address(a, mod));
                // Addresses are joined with ';', and a missing or empty list gives an empty
                // string.
                return string.Join(";", res.ToArray());
            }

            private string TagToText(string tag)
            {
                string tagName = TagHelper.GetTagName(tag);
                string tagMod = TagHelper.GetTagModifier(tag);
                MailHeader h = item.Header;
                switch (tagName)
                {
                    case "From":
                        return Address(h.From, string.IsNullOrEmpty(tagMod) ? "Email" : tagMod);
                    case "To":
                        // The CC and BCC modifiers switch to those lists and always give their
                        // e-mail addresses.
                        if (tagMod == "CC")
                            return Addresses(h.CC, "Email");
                        if (tagMod == "BCC")
                            return Addresses(h.BCC, "Email");
                        return Addresses(h.To, string.IsNullOrEmpty(tagMod) ? "Email" : tagMod);
                    case "Subject":
                        return h.Subject ?? string.Empty;
                    case "Increment":
                        // The modifier is the start value, defaulting to "1". With Counter at 2
                        // and "0001", this gives "0003". Without an owner, the start value is used
                        // unchanged.
                        return Incrementor.Add(string.IsNullOrEmpty(tagMod) ? "1" : tagMod, owner == null ? 0 : owner.Counter);
                    case "Sent":
                        // This is empty when the header has no submit time. The modifier defaults
                        // to "Date".
                        return h.HasSubmitTime ? TagDemoParser.DateToString(h.SubmitTime, string.IsNullOrEmpty(tagMod) ? "Date" : tagMod, militaryTime) : string.Empty;
                    case "Received":
                        return h.HasDeliveryTime ? TagDemoParser.DateToString(h.DeliveryTime, string.IsNullOrEmpty(tagMod) ? "Date" : tagMod, militaryTime) : string.Empty;
                    case "Exported":
                        // The current local time is read on every call, so items exported a moment
                        // apart can get different values.
                        return TagDemoParser.DateToString(DateTime.Now, string.IsNullOrEmpty(tagMod) ? "Date" : tagMod, militaryTime);
                    case "Internal":
                        // For "/Inbox/Sub/", the slashes are trimmed to "Inbox/Sub". AsFolder then
                        // gives "Inbox\Sub", which GetPlaceForItem splits into folders. Any other
                        // modifier gives "Inbox_Sub".
                        string ip = (h.InternalPath ?? string.Empty).Trim('/', '\\');
                        return tagMod == "AsFolder" ? ip.Replace('/', '\\') : ip.Replace('/', '_').Replace('\\', '_');
                    case "Source":
                        if (tagMod == "Format")
                            return h.SourceFormat.ToString();
                        // Unlike the Source FileNaming option, this keeps the file extension.
                        return Path.GetFileName(((MailLink)h).SourcePath ?? string.Empty);
                }
                // An unknown tag name gives an empty string.
                return string.Empty;
            }
        }
    }
}
