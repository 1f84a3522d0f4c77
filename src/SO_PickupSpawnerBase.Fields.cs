using UnityEngine;

public partial class SO_PickupSpawnerBase
{
	public GameObject Imposter;
	public float DelayTillFirstSpawn;
}
