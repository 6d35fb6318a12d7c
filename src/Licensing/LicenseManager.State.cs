namespace Licensing;

/// <summary>
/// The licence state as the program's screens and actions ask for it. The protector reads
/// Licensed, Trial or Unlicensed; a trial with no day left counts as Expired.
/// </summary>
internal static partial class LicenseManager
{
    /// <summary>
    /// The protector's state (Licensed, Trial, Unlicensed; Expired for a trial with no day left).
    /// </summary>
    internal static LicenseState GetState()
    {
        EnsureProtector();
        LicenseState state = protector.GetState();
        if (state == LicenseState.Trial && protector.GetRemainingDays() <= 0)
        {
            return LicenseState.Expired;
        }
        return state;
    }

    /// <summary>
    /// The state the start-up check and the actions gate on.
    /// </summary>
    internal static LicenseState GetLicenseState()
    {
        return GetState();
    }

    /// <summary>
    /// The state as a status: 0 (Licensed) when nothing needs to be bought.
    /// </summary>
    internal static LicenseState GetStatus()
    {
        return GetState();
    }

    /// <summary>
    /// The state as the registration dialog shows it: a licensed copy is Registered.
    /// </summary>
    internal static LicenseState State
    {
        get
        {
            LicenseState state = GetState();
            return state == LicenseState.Licensed ? LicenseState.Registered : state;
        }
    }
}
