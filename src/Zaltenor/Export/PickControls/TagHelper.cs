/*
 * Parses and builds tag strings of the form "<name:modifier>" and supplies their sample text and
 * localized help. GetTagName and GetTagModifier split the text between the angle brackets on ':',
 * GetTag joins the parts back together, and GetTagText delegates to TagDemoParser. Help texts live
 * in a static dictionary that is filled from Localizer on first use.
 */
using System;
using System.Collections.Generic;

namespace Zaltenor.Export.PickControls
{
    public class TagHelper
    {
        public static object lockGetTagName = new object();
        public static object lockGetTagModifier = new object();
        public static object lockGetTag = new object();
        public static object lockGetTagText = new object();
        public static object lockInitTagHelp = new object();
        public static object lockGetTagHelp = new object();

        public static String GetTagName(String tag)
        {
            
            lock (lockGetTagName)
            {
                // The tag must be non-null and at least three characters long, like "<x>", with
                // both brackets present; otherwise the result is empty. "<Sent:Date>" gives
                // "Sent", and "<Subject>" gives "Subject".
                if (tag.Length >= 3 && tag[0] == '<' && tag[tag.Length - 1] == '>')
                {
                    String[] mods = tag.Substring(1, tag.Length - 2).Split(':');
                    if (mods.Length >= 1)
                        return mods[0];
                }
                return String.Empty;
            }
        }

        public static String GetTagModifier(String tag)
        {
            
            lock (lockGetTagModifier)
            {
                if (tag.Length >= 3 && tag[0] == '<' && tag[tag.Length - 1] == '>')
                {
                    String[] mods = tag.Substring(1, tag.Length - 2).Split(':');
                    // "<Subject>" has no modifier and gives an empty string, while "<A:B:C>" gives
                    // "B", so a modifier cannot itself contain ':'.
                    if (mods.Length >= 2)
                        return mods[1];
                }
                return String.Empty;
            }
        }

        public static String GetTag(String name, String modifier)
        {
            lock (lockGetTag)
            {
                // This is the inverse of the two parsers for a name and modifier without colons;
                // ("Sent", "Time") gives "<Sent:Time>".
                return String.Format("<{0}:{1}>", name, modifier);
            }
        }

        public static String GetTagText(String tag)
        {
            lock (lockGetTagText)
            {
                return TagDemoParser.TagToText(tag);
            }
        }

        public static void InitTagHelp()
        {
            lock (lockInitTagHelp)
            {
                // Clearing first lets this run again without Add throwing on keys that already
                // exist.
                tagHelpDic.Clear();
                tagHelpDic.Add("Exported", Localizer.TagHelp_Exported);
                tagHelpDic.Add("From", Localizer.TagHelp_From);
                tagHelpDic.Add("Increment", Localizer.TagHelp_Increment);
                tagHelpDic.Add("Internal", Localizer.TagHelp_Internal);
                tagHelpDic.Add("Received", Localizer.TagHelp_Received);
                tagHelpDic.Add("Sent", Localizer.TagHelp_Sent);
                tagHelpDic.Add("Source", Localizer.TagHelp_Source);
                tagHelpDic.Add("Subject", Localizer.TagHelp_Subject);
                tagHelpDic.Add("To", Localizer.TagHelp_To);
            }
        }

        private static Dictionary<String, String> tagHelpDic = new Dictionary<string, string>();
        public static String GetTagHelp(String tag)
        {
            lock (lockGetTagHelp)
            {
                // The dictionary is filled lazily on the first lookup, and InitTagHelp's lock is
                // taken while this lock is held.
                if (tagHelpDic.Count == 0)
                {
                    InitTagHelp();
                }
                
                String tagName = GetTagName(tag);
                try
                {
                    // An unknown or empty name makes the indexer throw, and the catch turns that
                    // into an empty help string.
                    return tagHelpDic[tagName];
                }
                catch
                {
                    return String.Empty;
                }
            }
        }
    }
}
