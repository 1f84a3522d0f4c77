using System.Collections.Generic;

/// <summary>
/// The list of downloadable asset files, by asset file name.
/// </summary>
public class AssetManifest
{
	public Dictionary<string, AssetEntry> AssetsByName = new Dictionary<string, AssetEntry>();

	public string GetAssetRelPath(string assetFileName)
	{
		AssetEntry entry;
		if (assetFileName != null && AssetsByName.TryGetValue(assetFileName, out entry))
		{
			return entry.RelPath;
		}
		return null;
	}
}
