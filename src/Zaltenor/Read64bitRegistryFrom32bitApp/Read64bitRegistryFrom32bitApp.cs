/*
 * Reads a registry value as a string through advapi32. It opens the key with an access mask that
 * selects the 64-bit or 32-bit registry view, so the view does not depend on the calling process's
 * bitness. Returns null when the key cannot be opened, otherwise the text in the value buffer, and
 * closes the handle in all cases.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Zaltenor.Read64bitRegistryFrom32bitApp
{
	public static class RegHive
	{
		/// <summary>
		/// Standard Win32 predefined root key handles, passed as hKey to RegOpenKeyEx.
		/// </summary>
		public static nuint HKEY_LOCAL_MACHINE = new System.UIntPtr(0x80000002u);
		public static nuint HKEY_CURRENT_USER = new System.UIntPtr(0x80000001u);
	}

	public static class RegistryWOW6432
	{
		[DllImport("Advapi32.dll")]
		static extern uint RegOpenKeyEx(nuint hKey, string subKey, uint ulOptions, int samDesired, out nuint hkResult);

		[DllImport("Advapi32.dll")]
		static extern uint RegCloseKey(nuint hKey);

		[DllImport("advapi32.dll", EntryPoint = "RegQueryValueEx")]
		static extern int RegQueryValueEx(nuint hKey, string lpValueName, int lpReserved, ref uint lpType, System.Text.StringBuilder lpData, ref uint lpcbData);

		[DllImport("advapi32.dll", EntryPoint = "RegQueryValueEx")]
		public static extern int RegQueryValueEx(int hKey, string lpValueName, int lpReserved, ref uint lpType, System.Text.StringBuilder lpData, ref uint lpcbData);

		public static string GetRegKey64(nuint inHive, String inKeyName, string inPropertyName)
		{ return GetRegKey64(inHive, inKeyName, RegSAM.WOW64_64Key, inPropertyName); }

		/// <summary>
		/// Uses the same worker as GetRegKey64, only asking for the 32-bit view.
		/// </summary>
		public static string GetRegKey32(nuint inHive, String inKeyName, string inPropertyName)
		{ return GetRegKey64(inHive, inKeyName, RegSAM.WOW64_32Key, inPropertyName); }

		public static string GetRegKey64(nuint inHive, String inKeyName, RegSAM in32or64key, string inPropertyName)
		{
			nuint hkey = 0;
			try
			{
				// Combines query-value access with the view flag. Any non-zero status means the
				// key was not opened and the method returns null.
				uint retInt = RegOpenKeyEx(inHive, inKeyName, 0, (int)(RegSAM.QueryValue | in32or64key), out hkey);
				if (retInt != 0)
					return null;

				uint typeReg = 0;
				// Passes the buffer size in and receives the size written back, with a
				// 1024-character buffer to match.
				uint len = 1024;
				StringBuilder szValueBuf = new StringBuilder(1024);
				// REG_SZ = 1, REG_EXPAND_SZ = 2, REG_MULTI_SZ = 7
				if (RegQueryValueEx(hkey, inPropertyName, 0, ref typeReg, szValueBuf, ref len) != 0 || (typeReg != 1 && typeReg != 2 && typeReg != 7))
					return null;
				return szValueBuf.ToString();
			}
			finally
			{
				// Closes only when a handle was obtained. hkey stays 0 when nothing was opened.
				if (hkey != 0)
					RegCloseKey(hkey);
			}
		}
	}

}
