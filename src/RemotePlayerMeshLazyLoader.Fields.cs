using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.Shared;
using UnityEngine;

public partial class RemotePlayerMeshLazyLoader
{
	public GameObject[] BodyPartInstances;
	public RemotePlayerMeshBuildStep BuildMeshStep;
	public bool isDestroyed;
	public bool IsLoading;
	public RemotePlayer player;
}
