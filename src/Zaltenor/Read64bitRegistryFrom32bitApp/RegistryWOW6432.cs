/*
 * Reads a string value from a chosen registry view by calling Advapi32 directly. The two short
 * methods pick the 64-bit or the 32-bit view and pass it to the four-argument GetRegKey64. That
 * method opens the key with query rights plus the view flag, reads the named value into a buffer,
 * and returns the text, or null when the open or the query fails or the value is not a string
 * type. The key handle is closed in finally whatever the outcome.
 */
using System;
using System.Runtime.InteropServices;

namespace Zaltenor.Read64bitRegistryFrom32bitApp
{
    public static class RegistryWOW6432
    {
        [DllImport("Advapi32.dll")]
        private static extern uint RegOpenKeyEx(UIntPtr hKey, string subKey, uint ulOptions, int samDesired, out UIntPtr hkResult);

        [DllImport("Advapi32.dll")]
        private static extern uint RegCloseKey(UIntPtr hKey);

        [DllImport("advapi32.dll")]
        public static extern int RegQueryValueEx(UIntPtr hKey, string lpValueName, int lpReserved, ref uint lpType, System.Text.StringBuilder lpData, ref uint lpcbData);

        public static string GetRegKey64(UIntPtr inHive, string inKeyName, string inPropertyName)
        {
            return GetRegKey64(inHive, inKeyName, RegSAM.WOW64_64Key, inPropertyName);
        }

        public static string GetRegKey32(UIntPtr inHive, string inKeyName, string inPropertyName)
        {
            return GetRegKey64(inHive, inKeyName, RegSAM.WOW64_32Key, inPropertyName);
        }

        public static string GetRegKey64(UIntPtr inHive, string inKeyName, RegSAM in32or64key, string inPropertyName)
        {
            UIntPtr hkResult = UIntPtr.Zero;

            try
            {
                // The access mask combines the flags: QueryValue 0x0001 with WOW64_64Key 0x0100
                // gives 0x0101, and with WOW64_32Key 0x0200 gives 0x0201. A nonzero result means
                // the key could not be opened.
                uint lResult = RegOpenKeyEx(inHive, inKeyName, 0, (int)RegSAM.QueryValue | (int)in32or64key, out hkResult);

                if (lResult != 0)
                {
                    return null;
                }

                uint lpType = 0;
                // In: the buffer size offered. Out: the size the call reports for the value.
                uint lpcbData = 1024;
                System.Text.StringBuilder AgeBuffer = new System.Text.StringBuilder(1024);
                //allocate space for the string value
                int qResult = RegQueryValueEx(hkResult, inPropertyName, 0, ref lpType, AgeBuffer, ref lpcbData);

                // REG_SZ = 1, REG_EXPAND_SZ = 2, REG_MULTI_SZ = 7
                if (qResult != 0 || (lpType != 1 && lpType != 2 && lpType != 7))
                {
                    return null;
                }

                return AgeBuffer.ToString();
            }

            finally
            {
                // Runs on every return path, including the null return for a failed query or a
                // non-string type, so an opened handle is always released.
                if (hkResult != UIntPtr.Zero) RegCloseKey(hkResult);
            }
        }
    }
}
