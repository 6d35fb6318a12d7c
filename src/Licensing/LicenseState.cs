namespace Licensing
{
    /// <summary>
    /// The state of the program's licence. Licensed is 0: the Buy button is enabled for any
    /// other state (MainForm2). Registered is how the registration dialog sees a licensed copy.
    /// </summary>
    internal enum LicenseState
    {
        Licensed,
        Trial,
        Unlicensed,
        Expired,
        Missing,
        Registered
    }
}
