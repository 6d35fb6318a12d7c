/*
 * Carries the caller's licence key into the licence check and receives back whether it is a trial
 * and how many trial days remain; only library code can set those two.
 */
namespace MailDex.Lib.License
{
	/// <summary>
	/// Licence information to use with the library
	/// </summary>
	public class LicenseInfo
	{
		/// <summary>
		/// License key
		/// </summary>
		public string LicenseKey { get; set; }

		/// <summary>
		/// Indicates whether or not the license key is a trial key
		/// </summary>
		public bool Trial { get; internal set; }

		/// <summary>
		/// Indicates how many days are left in current trial subscription
		/// </summary>
		public int DaysLeft { get; internal set; }

		/// <summary>
		/// Constructor with a license key
		/// </summary>
		public LicenseInfo(string licenseKey)
		{
			LicenseKey = licenseKey;
		}
		/// <summary>
		/// Default constructor
		/// </summary>
		public LicenseInfo()
		{}
	}
}
