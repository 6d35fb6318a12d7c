/*
 * Checks of names used in export profiles and output files.
 */
using System.Text;

namespace Zaltenor.Export
{
    public static class ExportProfileHelper
    {
        /// <summary>Replaces each of the invalid characters in name with the replacement.</summary>
        public static string ValidateName(string name, char[] invalid, char replacement)
        {
            if (string.IsNullOrEmpty(name))
                return name;
            StringBuilder sb = new StringBuilder(name);
            for (int i = 0; i < sb.Length; i++)
                if (System.Array.IndexOf(invalid, sb[i]) >= 0)
                    sb[i] = replacement;
            return sb.ToString();
        }
    }
}
