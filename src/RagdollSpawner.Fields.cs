using System.Collections.Generic;
using UnityEngine;

public partial class RagdollSpawner
{
	public GameObject prefab;
	/// <summary>
	/// Starts empty rather than null.
	/// </summary>
	public List<RemotePlayer> spawnedPlayers = new List<RemotePlayer>();
}
