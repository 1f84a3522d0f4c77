using System.IO;

/// <summary>
/// The Windows drive query the patcher uses, answered from .NET's drive information.
/// </summary>
public static class Win32
{
	public enum DriveType
	{
		Unknown = 0,
		NoRootDirectory = 1,
		Removable = 2,
		Fixed = 3,
		Remote = 4,
		CDROM = 5,
		RAMDisk = 6
	}

	public static DriveType GetDriveType(string rootPath)
	{
		if (string.IsNullOrEmpty(rootPath))
		{
			return DriveType.NoRootDirectory;
		}
		try
		{
			DriveInfo drive = new DriveInfo(rootPath);
			if (!drive.IsReady && drive.DriveType == System.IO.DriveType.NoRootDirectory)
			{
				return DriveType.NoRootDirectory;
			}
			switch (drive.DriveType)
			{
				case System.IO.DriveType.Removable: return DriveType.Removable;
				case System.IO.DriveType.Fixed: return DriveType.Fixed;
				case System.IO.DriveType.Network: return DriveType.Remote;
				case System.IO.DriveType.CDRom: return DriveType.CDROM;
				case System.IO.DriveType.Ram: return DriveType.RAMDisk;
				case System.IO.DriveType.NoRootDirectory: return DriveType.NoRootDirectory;
				default: return DriveType.Unknown;
			}
		}
		catch (System.ArgumentException)
		{
			return DriveType.NoRootDirectory;
		}
	}
}
