namespace Zaltenor.MV.Visualization
{
    /// <summary>
    /// The marks that Outlook puts around the addresses of a distribution list, stripped by the
    /// mail-flow report.
    /// </summary>
    internal static class Constants
    {
        internal const string OUTLOOK_ANGLE_OPEN = "<";
        internal const string OUTLOOK_ANGLE_CLOSE = ">";
        internal const string OUTLOOK_SINGLE_QUOTE = "'";
    }
}
