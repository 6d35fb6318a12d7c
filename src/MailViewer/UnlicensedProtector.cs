/*
 * Reports a Missing license, -1 remaining days, and a localized missing-key text in place of a
 * serial, and keeps the base defaults for everything else.
 */
namespace MailViewer;


using Zaltenor.MV;
using Licensing;

class UnlicensedProtector : LicenseProtector
{
    internal override LicenseState GetState() 
        => LicenseState.Missing;

    internal override int GetRemainingDays()
        => -1;

    internal override string GetLicenseKey()
        => Localizer.MissingLicProtector_SerialKey_Missing;
}
