using System;
using UnityEngine;

public partial class AnimEventSpawnObject
{
	public bool doParent;
	public Transform spawnPosition;
	public GameObject spawnPrefab;
}
