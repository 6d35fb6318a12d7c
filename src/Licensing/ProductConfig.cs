using App.Localization;

namespace Licensing
{
    /// <summary>
    /// The product's definition for the licence library. The values are the ones
    /// QlmProtector.QlmLicenseSetup passes for the same product (product 11, version 2.0, and the
    /// string table's slots for the encryption key, web service, product name, GUID, persist key
    /// and public key). The trial key and the extra trial keys are hidden: placeholders name them.
    /// </summary>
    internal static class ProductConfig
    {
        /// <summary>The trial key.</summary>
        internal static string GetFirstSetting() { return "ProductConfig.FirstSetting"; }

        /// <summary>The communication encryption key.</summary>
        internal static string GetSecondSetting() { return StringTable.GetText35(); }

        /// <summary>The licence web service.</summary>
        internal static string GetThirdSetting() { return StringTable.GetText36(); }

        /// <summary>The product name.</summary>
        internal static string GetFourthSetting() { return StringTable.GetText1893(); }

        /// <summary>The product GUID.</summary>
        internal static string GetFifthSetting() { return StringTable.GetText38(); }

        /// <summary>The persist key.</summary>
        internal static string GetSixthSetting() { return StringTable.GetText39(); }

        /// <summary>The public key.</summary>
        internal static string GetSeventhSetting() { return StringTable.GetText40(); }

        /// <summary>The product id.</summary>
        internal static int GetMajorVersion() { return 11; }

        /// <summary>The product's major version.</summary>
        internal static int GetMinorVersion() { return 2; }

        /// <summary>The product's minor version.</summary>
        internal static int GetRevision() { return 0; }

        /// <summary>Further keys that count as the trial key.</summary>
        internal static string[] GetExtraItems() { return new[] { "ProductConfig.ExtraItem" }; }
    }
}
