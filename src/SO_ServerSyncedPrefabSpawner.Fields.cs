using UnityEngine;
using System;

public partial class SO_ServerSyncedPrefabSpawner
{
	public SpawnerSyncAction[] Actions;
	public float lastTime;
}
