/*
 * Keeps one process-wide LicenseInfo and checks its key through the QLM library, writing the trial
 * flag and days left back onto that shared object.
 */
using App.Resources;
using QlmLicenseLib;
using Interop;

namespace MailDex.Lib.License
{
	/// <summary>
	/// The license manager is used to check a license
	/// using the QLM license library
	/// </summary>
	public static class LicenseManager
	{
		private static LicenseInfo _LicenseInfo = null;
		/// <summary>
		/// License information used for licensing
		/// </summary>
		public static LicenseInfo LicenseInfo
		{
			get { return _LicenseInfo; }
			set
			{
				_LicenseInfo = value;
			}
		}

		/// <summary>
		/// Check a license
		/// </summary>
		/// <returns>true if the license is valid</returns>
		internal static bool TryValidate(out string errMsg)
		{
            errMsg = null;
			// With no LicenseInfo assigned, the check fails at once with a stored message.
			if (LicenseInfo == null)
			{
				errMsg = StringTable.CachedString459();
				return false;
			}

			bool machineChanged = false;
			string qlmKey = string.Empty;
			string hash = null;
			ELicenseBinding lockType = unchecked((ELicenseBinding)(-1));

			var license = new LicenseManager2();
			if (!license.ValidateKeys(LicenseInfo.LicenseKey, null, ref hash, lockType, ref machineChanged, ref qlmKey))
			{
				// On failure the trial flag is still refreshed, but errMsg is set only when the
				// evaluation has expired; any other rejection returns false with errMsg null.
				LicenseInfo.Trial = license.GetIsEvaluation();
				if (license.GetIsEvaluationExpired())
				{
					errMsg = StringTable.CachedString460();
				}

				return false;
			}

			LicenseInfo.Trial = license.GetIsEvaluation();
			// DaysLeft changes only on success, so after a failed check it keeps its earlier
			// value.
			LicenseInfo.DaysLeft = license.GetDaysLeft();

			return true;
		}
	}
}
