/*
 * Adapts a DriveInfo to the two list columns: network drives show their root name with the
 * provider name as path, and other drives show the volume label with the root name.
 */
using System.IO;
using System.Management;

namespace MailIndexer.UI
{
	public class DriveInfoWrapper
	{
		public DriveInfo DriveInfo
		{
			get;
			set;
		}

		public string DisplayName
		{
			get;
			set;
		}

		public string Path
		{
			get;
			set;
		}

		public DriveInfoWrapper(DriveInfo driveInfo, string providerName)
		{
			if (driveInfo.DriveType == DriveType.Network)
			{
				this.DisplayName = driveInfo.Name;
				this.Path = providerName;
			}
			else
			{
				this.DisplayName = driveInfo.VolumeLabel;
				this.Path = driveInfo.Name;
			}
			this.DriveInfo = driveInfo;
		}
	}
}
