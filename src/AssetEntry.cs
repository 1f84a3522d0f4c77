/// <summary>
/// One file of the asset manifest: its path under the content host's Assets/ folder and its size in bytes.
/// </summary>
public class AssetEntry
{
	public string RelPath;
	public long FileSize;
}
