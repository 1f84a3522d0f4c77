using UnityEngine;
using System;
using System.Collections.Generic;

public partial class InternalWeaponPrefabTrigger
{
	public WeaponSpawnPrefabTrigger trigger;
	public GameObject Prefab;
}
