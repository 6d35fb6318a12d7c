using System;
using System.Runtime.InteropServices;

namespace Zaltenor.Read64bitRegistryFrom32bitApp
{
    public static class RegistryWOW6432
    {
        [DllImport("Advapi32.dll")]
        private static extern uint RegOpenKeyEx(UIntPtr hKey, string subKey, uint ulOptions, int samDesired, out int hkResult);

        [DllImport("Advapi32.dll")]
        private static extern uint RegCloseKey(int hKey);

        [DllImport("advapi32.dll")]
        public static extern int RegQueryValueEx(int hKey, string lpValueName, int lpReserved, ref uint lpType, System.Text.StringBuilder lpData, ref uint lpcbData);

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
            int hkResult = 0;

            try
            {
                uint lResult = RegOpenKeyEx(inHive, inKeyName, 0, (int)RegSAM.QueryValue | (int)in32or64key, out hkResult);

                if (lResult != 0)
                {
                    return null;
                }

                uint lpType = 0;
                uint lpcbData = 1024;
                System.Text.StringBuilder AgeBuffer = new System.Text.StringBuilder(1024);
                //allocate space for the string value
                RegQueryValueEx(hkResult, inPropertyName, 0, ref lpType, AgeBuffer, ref lpcbData);

                return AgeBuffer.ToString();
            }

            finally
            {
                if (hkResult != 0) RegCloseKey(hkResult);
            }
        }
    }
}
