using System.Reflection.Emit;
using UnityEngine;

public partial class WeaponSpawnPrefabTrigger
{
	public bool Enabled;
	public System.Collections.Generic.List<InternalWeaponPrefabTrigger> OnFireTriggers;
	public System.Collections.Generic.List<InternalWeaponPrefabTrigger> OnReloadBeganTriggers;
	public System.Collections.Generic.List<InternalWeaponPrefabTrigger> OnReloadFinishedTriggers;
	public bool wasReloading;
}
