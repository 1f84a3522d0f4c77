using UnityEngine;
using ZALDATEC;

public partial class AiSceneTools
{
	public GameObject prefab_offlinePlayerSpawn;
}
