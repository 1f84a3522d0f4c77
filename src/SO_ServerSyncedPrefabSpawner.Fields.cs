using UnityEngine;
using System;

public partial class SO_ServerSyncedPrefabSpawner
{
	public SpawnerSyncAction[] Actions;
	public float lastTime;

	public partial class SpawnerSyncAction
	{
		public string TriggerAt;
		public float TriggerAtSeconds;
		public GameObject PrefabToSpawn;
	}
}
