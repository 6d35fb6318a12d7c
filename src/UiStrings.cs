/// <summary>
/// The hidden string table of the 005 screens that join the program (BuyWithDiscount). Its data is
/// missing and none is decoded: each accessor returns a placeholder naming itself. BW is the order
/// page's address format, given a service type and a count, so it keeps an address's shape.
/// </summary>
internal static class UiStrings
{
    internal static string BW() { return "about:BW/{0}/{1}"; }
    internal static string W() { return "W"; }
    internal static string Bw() { return "Bw"; }
    internal static string BX() { return "BX"; }
    internal static string Bx() { return "Bx"; }
    internal static string BY() { return "BY"; }
    internal static string By() { return "By"; }
    internal static string BZ() { return "BZ"; }
    internal static string Bz() { return "Bz"; }
    internal static string bA() { return "bA"; }
    internal static string bB() { return "bB"; }
    internal static string bb() { return "bb"; }
}
