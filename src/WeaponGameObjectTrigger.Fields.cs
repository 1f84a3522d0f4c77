using UnityEngine;

public partial class WeaponGameObjectTrigger
{
	public bool Enabled;
	public System.Collections.Generic.List<InternalWeaponGameObjectTrigger> OnFireTriggers;
	public System.Collections.Generic.List<InternalWeaponGameObjectTrigger> OnReloadBeganTriggers;
	public System.Collections.Generic.List<InternalWeaponGameObjectTrigger> OnReloadFinishedTriggers;
	public bool wasReloading;
}
