/*
 * Turns tag strings into sample text for previews. Parse replaces every "<...>" span in a name
 * pattern with the sample from TagToText. TagToText maps a tag's name and modifier to a fixed
 * sample value, and DateToString formats a date by modifier in the current thread's culture. Sent
 * and Received use fixed dates and Exported uses the current time; unknown names or modifiers give
 * an empty string. Each method holds its own static lock, taken in the order Parse, TagToText,
 * DateToString when one calls another.
 */
using System;
using System.Threading;

namespace Zaltenor.Export.PickControls
{
    internal class TagDemoParser
    {
        public static object lockParseTagDemoParser = new object();
        public static object lockTagToTextTagDemoParser = new object();
        public static object lockDateToStringTagDemoParser = new object();
        public static String Parse(String text)
        {
            lock (lockParseTagDemoParser)
            {
                int begin = -1;
                int end = -1;
                // The search always restarts from the beginning of the text, and Replace swaps
                // every copy of the found tag at once; for example, "<Sent:YYYY>_<Subject:>"
                // becomes "1980_subject". None of the samples contains '<', so each pass removes
                // at least one tag. A '<' with no later '>' ends the loop and stays in the text,
                // and tags with no sample simply vanish.
                while ((begin = text.IndexOf('<')) != -1)
                {
                    end = text.IndexOf('>', begin);
                    if (end != -1)
                    {
                        String tag = text.Substring(begin, end - begin + 1);
                        text = text.Replace(tag, TagToText(tag));
                    }
                    else
                        break;
                }
                return text;
            }
        }

        public static String TagToText(String tag, Boolean militaryTime = false)
        {
            lock (lockTagToTextTagDemoParser)
            {
                String tagName = TagHelper.GetTagName(tag);
                String tagMod = TagHelper.GetTagModifier(tag);
                String str = String.Empty;
                // The name selects the sample and the modifier picks its form; From and To need an
                // exact modifier match, otherwise the result is empty.
                if (tagName == "From")
                {
                    if (tagMod == "Name")
                        str = "From Name";
                    else if (tagMod == "Email")
                        str = "from@out.net";
                    else if (tagMod == "Name[Email]")
                        str = "From Name[from@out.net]";
                }
                else if (tagName == "Increment")
                {
                    // Increment has no sample of its own, so the modifier itself is shown;
                    // "<Increment:001>" gives "001".
                    str = tagMod;
                }
                else if (tagName == "Sent")
                {
                    str = DateToString(new DateTime(1980, 6, 11, 8, 1, 12), tagMod, militaryTime);
                }
                else if (tagName == "Received")
                {
                    str = DateToString(new DateTime(2004, 11, 2, 19, 36, 1), tagMod, militaryTime);
                }
                else if (tagName == "Exported")
                {
                    // Exported uses the current time, so its preview changes from one call to the
                    // next.
                    str = DateToString(DateTime.Now, tagMod, militaryTime);
                }
                else if (tagName == "Subject")
                {
                    str = "subject";
                }
                else if (tagName == "Importance")
                {
                    str = "high";
                }
                else if (tagName == "To")
                {
                    if (tagMod == "Name")
                    {
                        str = "To Name";
                    }
                    else if (tagMod == "Email")
                    {
                        str = "to@out.net";
                    }
                    else if (tagMod == "Name[Email]")
                        str = "To Name[to@out.net]";
                    else if (tagMod == "CC")
                        str = "cc@in.com";
                    else if (tagMod == "BCC")
                        str = "bcc@in.com";
                }
                else if (tagName == "Internal")
                {
                    if (tagMod == "AsFolder")
                        str = "Inbox/Msg";
                    else if (tagMod == "AsFile")
                        str = "Inbox_Msg";
                }
                else if (tagName == "Source")
                {
                    if (tagMod == "Filename")
                        str = "origfile.eml";
                    else if (tagMod == "Format")
                        str = "EML";
                }
                return str;
            }
        }

        public static String DateToString(DateTime dt, String mod, Boolean militaryTime)
        {
            lock (lockDateToStringTagDemoParser)
            {
                if (mod == "Date")
                    return dt.ToString("yyyy-MM-dd", Thread.CurrentThread.CurrentCulture);
                else if (mod == "Time")
                {
                    // Without militaryTime, hours use the 12-hour "hh" and an AM/PM designator is
                    // appended. For example, the Received date in an English culture gives
                    // "073601 PM", and with militaryTime it gives "193601".
                    String formatTime = militaryTime ? "HHmmss" : "hhmmss";
                    if (!militaryTime)
                        formatTime += " tt";
                    return dt.ToString(formatTime, Thread.CurrentThread.CurrentCulture);
                }
                else if (mod == "YYYY")
                    return dt.ToString("yyyy", Thread.CurrentThread.CurrentCulture);
                else if (mod == "YY")
                    return dt.ToString("yy", Thread.CurrentThread.CurrentCulture);
                else if (mod == "MM")
                    return dt.ToString("MM", Thread.CurrentThread.CurrentCulture);
                else if (mod == "DD")
                    return dt.ToString("dd", Thread.CurrentThread.CurrentCulture);
                else if (mod == "hh")
                {
                    String formatTime = militaryTime ? "HH" : "hh";
                    if (!militaryTime)
                        formatTime += " tt";
                    return dt.ToString(formatTime, Thread.CurrentThread.CurrentCulture);
                }
                else if (mod == "mm")
                    return dt.ToString("mm", Thread.CurrentThread.CurrentCulture);
                else if (mod == "ss")
                    return dt.ToString("ss", Thread.CurrentThread.CurrentCulture);
                // Any other modifier, including an empty one, gives an empty string.
                return String.Empty;
            }
        }
    }
}
