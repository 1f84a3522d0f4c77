using System;

public static class VersionExtensions
{
	/// <summary>
	/// major.minor.build, the form the dev overlay shows.
	/// </summary>
	public static string ToShortString(this Version version)
	{
		return string.Format("{0}.{1}.{2}", version.Major, version.Minor, version.Build);
	}
}
