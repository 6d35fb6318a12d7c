/*
 * Defines the protector contract: abstract queries for state, remaining days and license key, plus
 * virtual hooks whose defaults return an empty string or true. Subclasses override only what they
 * support. Dispose runs ReleaseManaged at most once per instance.
 */
namespace Licensing;

using System;

internal abstract class LicenseProtector : IDisposable
{
    private bool disposed;

    internal abstract LicenseState GetState();

    internal abstract int GetRemainingDays();

    internal abstract string GetLicenseKey();

    internal virtual string GetMachineId()
    {
        return string.Empty;
    }

    internal virtual string GetProductKey()
    {
        return string.Empty;
    }

    internal virtual bool EnsureLicensed()
    {
        return true;
    }

    internal virtual bool Activate(string licenseKey)
    {
        return true;
    }

    internal virtual bool Activate(string licenseKey, string computerKey)
    {
        return true;
    }

    internal virtual bool Verify(bool silent = false)
    {
        return true;
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The disposed flag makes repeated Dispose calls no-ops. It is set after ReleaseManaged, so an
    /// exception thrown there leaves the instance marked as not disposed.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (disposed)
        {
            return;
        }
        this.ReleaseManaged(disposing);
        disposed = true;
    }

    protected virtual void ReleaseManaged(bool disposing)
    {
    }
}
