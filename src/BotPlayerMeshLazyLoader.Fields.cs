using UnityEngine;
using Twitch;

public partial class BotPlayerMeshLazyLoader
{
	public System.Collections.Generic.List<AssetReference> assetReferences;
	/// <summary>
	/// Both arrays have five slots, and an index outside 0 to 4 throws.
	/// </summary>
	public GameObject[] BodyPartInstances = new GameObject[5];
	public GameObject[] BodyPartPrefabs = new GameObject[5];
	public RemotePlayerMeshBuildStep BuildMeshStep;
	public bool isDestroyed;
	public bool IsLoading;
	public LocalBotPlayer player;
}
