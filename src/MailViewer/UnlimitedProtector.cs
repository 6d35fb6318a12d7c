/*
 * Reports a Licensed state, -1 remaining days, and a localized site-license text as the key, and
 * keeps the base defaults for every other hook.
 */
namespace MailViewer;

using Zaltenor.MV;
using Licensing;

class UnlimitedProtector : LicenseProtector
{
    internal override LicenseState GetState() 
        => LicenseState.Licensed;

    internal override int GetRemainingDays()
        => -1;

    internal override string GetLicenseKey()
        => Localizer.PermanentLicProtector_SerialKey_Unlimited_site_license;
}
