using UnityEngine;
using System;

public partial class SO_ServerSyncedMaterialSwapper
{
	public MaterialSwapperSyncAction[] Actions;
	public float lastTime;
	public Material[] startingMaterials;
}
