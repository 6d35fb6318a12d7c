using System;
using System.Runtime.InteropServices;

namespace Licensing
{
    /// <summary>
    /// Base exception for licensing faults.
    /// </summary>
    [ComVisible(false)]
    internal class LicenseException : InvalidOperationException
    {
        /// <summary>
        /// Derives from InvalidOperationException, so existing handlers for that type also catch
        /// licensing faults.
        /// </summary>
        internal LicenseException(string message) : base(message) { }
        internal LicenseException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// Fault while releasing or maintaining license activations.
    /// </summary>
    [ComVisible(false)]
    internal class LicenseOperationException : LicenseException
    {
        /// <summary>
        /// Thrown by release and persistence operations, including when the activation file path is
        /// missing or the file does not exist.
        /// </summary>
        internal LicenseOperationException(string message) : base(message) { }
        internal LicenseOperationException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// Fault for a missing or invalid license key.
    /// </summary>
    [ComVisible(false)]
    internal class InvalidLicenseKeyException : LicenseException
    {
        /// <summary>
        /// Thrown when a key normalizes to empty and when validation fails for any reason.
        /// </summary>
        internal InvalidLicenseKeyException(string message) : base(message) { }
        internal InvalidLicenseKeyException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// Fault while activating a license.
    /// </summary>
    [ComVisible(false)]
    internal class LicenseActivationException : LicenseException
    {
        internal LicenseActivationException(string message) : base(message) { }
        internal LicenseActivationException(string message, Exception innerException) : base(message, innerException) { }
    }
}

namespace MailViewer
{
    /// <summary>
    /// Fault while looking up online version information.
    /// </summary>
    [ComVisible(false)]
    internal class VersionCheckException : Licensing.LicenseException
    {
        /// <summary>
        /// Thrown by the version check. It derives from LicenseException, so licensing handlers
        /// also catch it.
        /// </summary>
        internal VersionCheckException(string message) : base(message) { }
        internal VersionCheckException(string message, Exception innerException) : base(message, innerException) { }
    }
}
