/*
 * The WMI queries and property names with which the import dialog finds removable and network
 * drives: disk drives, their partitions, the logical disks on a partition, the volume of a logical
 * disk, and the mapped network disks.
 */
using System.IO;

namespace MailIndexer.UI
{
    internal static class WmiStrings
    {
        internal static string DrivesQuery() => "SELECT * FROM Win32_DiskDrive";
        internal static string PartitionsQueryFormat() => "ASSOCIATORS OF {{Win32_DiskDrive.DeviceID='{0}'}} WHERE AssocClass = Win32_DiskDriveToDiskPartition";
        internal static string LogicalDisksQueryFormat() => "ASSOCIATORS OF {{Win32_DiskPartition.DeviceID='{0}'}} WHERE AssocClass = Win32_LogicalDiskToPartition";
        internal static string VolumeQueryFormat() => "SELECT * FROM Win32_LogicalDisk WHERE Name = '{0}'";
        internal static string NetworkScope() => @"root\CIMV2";
        internal static string NetworkDrivesQuery() => "SELECT * FROM Win32_LogicalDisk WHERE DriveType = 4";
        internal static string IdKey() => "DeviceID";
        internal static string NameKey() => "Name";
        internal static string InterfaceKey() => "InterfaceType";
        internal static string ProviderNameKey() => "ProviderName";
        /// <summary>Compared with the lowercased interface type.</summary>
        internal static string RemovableMarker() => "usb";
        internal static string PathSuffix() => Path.DirectorySeparatorChar.ToString();
    }
}
