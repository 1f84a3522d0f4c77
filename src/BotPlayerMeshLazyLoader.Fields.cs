using UnityEngine;
using Twitch;

public partial class BotPlayerMeshLazyLoader
{
	public System.Collections.Generic.List<AssetReference> assetReferences;
	public GameObject[] BodyPartInstances;
	public RemotePlayerMeshBuildStep BuildMeshStep;
	public bool isDestroyed;
	public bool IsLoading;
	public LocalBotPlayer player;
}
