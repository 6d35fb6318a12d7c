namespace Zaltenor.LP
{
    /// <summary>
    /// Texts of the licensing screens. Each field holds its own name until a language file
    /// replaces it; formats keep the placeholders their callers fill.
    /// </summary>
    public static class Localizer
    {
        public static string LP_Form_Evaluation_BuyLink = "LP_Form_Evaluation_BuyLink {0}";
        public static string LP_Form_Evaluation_Message2_1 = "LP_Form_Evaluation_Message2_1";
        public static string LP_Form_Evaluation_DaysLeft = "LP_Form_Evaluation_DaysLeft {0}";
        public static string LP_Form_Evaluation_Register = "LP_Form_Evaluation_Register";
        public static string LP_Form_Evaluation_Continue = "LP_Form_Evaluation_Continue";
        public static string LP_Form_Registration_ReleaseLicense = "LP_Form_Registration_ReleaseLicense";
        public static string LP_Form_Registration_ReleaseLicenseSure = "LP_Form_Registration_ReleaseLicenseSure";
        public static string LP_Form_Registration_SerialKey = "LP_Form_Registration_SerialKey";
        public static string LP_Form_Registration_SetupProxy = "LP_Form_Registration_SetupProxy";
        public static string LP_Form_Proxy_Title = "LP_Form_Proxy_Title";
        public static string LP_Form_Proxy_UseProxy = "LP_Form_Proxy_UseProxy";
        public static string LP_Form_Proxy_Host = "LP_Form_Proxy_Host";
        public static string LP_Form_Proxy_User = "LP_Form_Proxy_User";
        public static string LP_Form_Proxy_Password = "LP_Form_Proxy_Password";
    }

    /// <summary>
    /// The kind of licence the evaluation form speaks of.
    /// </summary>
    public enum LicenseType
    {
        Evaluation,
        Subscription
    }
}
