/*
 * Turns a user-supplied link into an address the shell can launch and starts it, showing any
 * launch error in a message box. ShowWebSite runs GetCorrectUrl and then StartProcess, and stops
 * quietly on null or when the cleaned link is empty.
 */
using System;
using System.Diagnostics;

using DevExpress.XtraEditors;

using App.Localization;
using Licensing;

namespace Zaltenor.MV.Ribbon
{
	public class ObjectHelper
	{
		public static void ShowWebSite(string url)
		{
			if (url == null)
				return;

			string s = GetCorrectUrl(url);
			if (s.Length == 0)
				return;

			StartProcess(s);
		}

		public static string GetCorrectUrl(string url)
		{
			string s = url.Replace(StringTable.GetText51(), string.Empty);
			if (s.Length == 0)
				return string.Empty;

			// Adds the first table text as a prefix unless the link already begins with one of the
			// two texts; a match that appears later in the link still gets the prefix.
			if (s.IndexOf(StringTable.CachedString657()) != 0 &&
				s.IndexOf(StringTable.CachedString658()) != 0)
				s = StringTable.CachedString657() + s;

			return s;
		}

		public static void StartProcess(string processName)
		{
			try
			{
				Process.Start(processName);
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(ex.Message, ResourceStrings.aK(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
			}
		}
	}
}
