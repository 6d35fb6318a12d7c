/*
 * Pairs the locally running product version with the newest version reported online, together with
 * a download URL and release notes text. The one-argument constructor sets both versions to the
 * local one and leaves the strings empty, so a caller comparing CurrentVersion with LatestVersion
 * sees no newer release.
 */
using System;
using System.Runtime.InteropServices;

namespace Licensing
{
    /// <summary>
    /// Online version information.
    /// </summary>
    [ComVisible(false)]
    internal class VersionInfo
    {
        Version current;
        Version released;
        string downloadUrl;
        string releaseNotes;

        internal VersionInfo(Version appVersion)
        {
            current = appVersion;
            released = appVersion;
            downloadUrl = string.Empty;
            releaseNotes = string.Empty;
        }
        /// <summary>
        /// Used by LicenseValidator.GetLatestAppVersion, which passes the local version for both
        /// arguments when the service reports no version.
        /// </summary>
        internal VersionInfo(Version appVersion, Version webVersion, string sDownloadUrl, string sReleaseNotes)
        {
            current = appVersion;
            released = webVersion;
            downloadUrl = sDownloadUrl;
            releaseNotes = sReleaseNotes;
        }

        /// <summary>
        /// Local product version.
        /// </summary>
        internal Version CurrentVersion
        {
            get { return current; }
        }

        /// <summary>
        /// Released version.
        /// </summary>
        internal Version LatestVersion
        {
            get { return released; }
        }

        /// <summary>
        /// Download URL of release.
        /// </summary>
        internal string DownloadUrl
        {
            get { return downloadUrl; }
        }

        /// <summary>
        /// Release notes.
        /// </summary>
        internal string ReleaseNotesUrl
        {
            // Returns whatever was passed as sReleaseNotes; the value is neither checked nor
            // parsed.
            get { return releaseNotes; }
        }

    }
}
