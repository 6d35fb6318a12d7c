// The accessors of Licensing.ResourceStrings that its callers use and the class lacks. They would read the
// resource "A.q", which the first commit lacks and whose text is hidden, so each returns a placeholder
// that names it. ResourceStrings.GetText120 is a format given one count, so it keeps a "{0}".
namespace Licensing
{
    internal partial class ResourceStrings
    {
        /// <summary>
        /// Each accessor here returns a string literal equal to its own name, with no resource
        /// lookup and no culture involved. The text is therefore the same on every call and in
        /// every locale, and because C# interns literals, repeated calls return the same string
        /// instance.
        /// </summary>
        internal static string Cv() { return "Cv"; }
        /// <summary>
        /// The members are sorted by ordinal comparison of their names, not by number. That is why
        /// GetText21 follows GetText176 and GetText4741 follows GetText35, so a new accessor keeps
        /// the order by going where its name sorts.
        /// </summary>
        internal static string GetText100() { return "GetText100"; }
        internal static string GetText101() { return "GetText101"; }
        internal static string GetText102() { return "GetText102"; }
        internal static string GetText103() { return "GetText103"; }
        internal static string GetText105() { return "GetText105"; }
        /// <summary>
        /// This is the only text here with a format item. string.Format(GetText120(), 3) gives
        /// "GetText120 3", and calling string.Format with no argument throws FormatException.
        /// Showing the text without formatting it leaves the braces visible.
        /// </summary>
        internal static string GetText120() { return "GetText120 {0}"; }
        internal static string GetText165() { return "GetText165"; }
        internal static string GetText168() { return "GetText168"; }
        internal static string GetText176() { return "GetText176"; }
        internal static string GetText21() { return "GetText21"; }
        internal static string GetText232() { return "GetText232"; }
        internal static string GetText242() { return "GetText242"; }
        internal static string GetText245() { return "GetText245"; }
        internal static string GetText246() { return "GetText246"; }
        internal static string GetText249() { return "GetText249"; }
        internal static string GetText259() { return "GetText259"; }
        internal static string GetText268() { return "GetText268"; }
        internal static string GetText277() { return "GetText277"; }
        internal static string GetText278() { return "GetText278"; }
        internal static string GetText279() { return "GetText279"; }
        internal static string GetText280() { return "GetText280"; }
        internal static string GetText281() { return "GetText281"; }
        internal static string GetText282() { return "GetText282"; }
        internal static string GetText289() { return "GetText289"; }
        internal static string GetText290() { return "GetText290"; }
        internal static string GetText308() { return "GetText308"; }
        internal static string GetText32() { return "GetText32"; }
        internal static string GetText34() { return "GetText34"; }
        /// <summary>
        /// The texts without braces come back unchanged from string.Format whatever arguments are
        /// passed, so callers may format any of them.
        /// </summary>
        internal static string GetText35() { return "GetText35"; }
        internal static string GetText4741() { return "GetText4741"; }
        internal static string GetText53() { return "GetText53"; }
        internal static string GetText55() { return "GetText55"; }
        internal static string GetText56() { return "GetText56"; }
        internal static string GetText57() { return "GetText57"; }
        internal static string GetText64() { return "GetText64"; }
        internal static string GetText67() { return "GetText67"; }
        internal static string GetText70() { return "GetText70"; }
        internal static string GetText97() { return "GetText97"; }
        internal static string GetText98() { return "GetText98"; }
        internal static string GetText99() { return "GetText99"; }
        /// <summary>
        /// aK returns "aK". Its lowercase first letter sorts after every uppercase name under
        /// ordinal order, so it closes the list.
        /// </summary>
        internal static string aK() { return "aK"; }
    }
}
