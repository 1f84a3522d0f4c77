using System.Reflection.Emit;
using UnityEngine;

public partial class WeaponShaderTrigger
{
	public bool Enabled;
	public System.Collections.Generic.List<InternalWeaponShaderEventTrigger> OnFireTriggers;
	public System.Collections.Generic.List<InternalWeaponShaderEventTrigger> OnReloadBeganTriggers;
	public System.Collections.Generic.List<InternalWeaponShaderEventTrigger> OnReloadFinishedTriggers;
	/// <summary>
	/// The update-tick list has a different element type from the three event lists.
	/// </summary>
	public System.Collections.Generic.List<InternalWeaponShaderUpdateTrigger> OnUpdateTickTriggers;
	public bool wasReloading;
}
