using UnityEngine;

public partial class WeaponParticleEmitterTrigger
{
	public bool Enabled;
	public System.Collections.Generic.List<InternalWeaponParticleTrigger> OnFireTriggers;
	public System.Collections.Generic.List<InternalWeaponParticleTrigger> OnReloadBeganTriggers;
	public System.Collections.Generic.List<InternalWeaponParticleTrigger> OnReloadFinishedTriggers;
	public bool wasReloading;
}
