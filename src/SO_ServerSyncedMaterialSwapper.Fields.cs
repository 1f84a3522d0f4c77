using UnityEngine;
using System;

public partial class SO_ServerSyncedMaterialSwapper
{
	public MaterialSwapperSyncAction[] Actions;
	public float lastTime;
	public Material[] startingMaterials;

	public partial class MaterialSwapperSyncAction
	{
		public string TriggerAt;
		public float TriggerAtSeconds;
		public Material[] MaterialsToApply;
	}
}
