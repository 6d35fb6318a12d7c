/*
 * Zaltenor.Toys.Localizer: the texts of the Toys library. Each field holds its own name until a
 * language file (see LocalizerContext) replaces it.
 */
namespace Zaltenor.Toys
{
    public static class Localizer
    {
        public static string Cancel = "Cancel";
        public static string Error = "Error";
        public static string Warning = "Warning";
        public static string Information = "Information";
        public static string Question = "Question";
        public static string Ok = "Ok";
        public static string Apply = "Apply";
        public static string Close = "Close";
        public static string ShortMilliseconds = "ShortMilliseconds";
    }
}
