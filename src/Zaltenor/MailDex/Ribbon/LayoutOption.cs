/*
 * Two process-wide layout flags, shared through static fields and both starting as not collapsed.
 */
namespace Zaltenor.MailDex.Ribbon
{
    /// <summary>
    /// Class to hold a few layout options
    /// </summary>
    public class LayoutOption
    {
        public static bool TaskCollapsed = false;
        public static bool MailCollapsed = false;
    }
}
