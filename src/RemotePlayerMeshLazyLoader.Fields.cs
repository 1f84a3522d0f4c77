using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.Shared;
using UnityEngine;

public partial class RemotePlayerMeshLazyLoader
{
	/// <summary>
	/// Starts empty rather than null.
	/// </summary>
	public System.Collections.Generic.List<AssetReference> assetReferences = new System.Collections.Generic.List<AssetReference>();
	/// <summary>
	/// Both arrays are allocated with five slots up front. They are non-null but hold null entries
	/// until filled.
	/// </summary>
	public GameObject[] BodyPartInstances = new GameObject[5];
	public GameObject[] BodyPartPrefabs = new GameObject[5];
	public RemotePlayerMeshBuildStep BuildMeshStep;
	public bool isDestroyed;
	public bool IsLoading;
	public RemotePlayer player;
}
