/*
 * Plays particle effects for weapon events through three lists of internal particle triggers, in
 * the same way as the game-object trigger. On rebuild, each trigger is handed this component and
 * the equipped state, and OnWeaponEquipped later pushes equip changes to it. OnUpdate turns each
 * change in the reloading flag into one begin or finish event, then ticks all triggers, but only
 * while Enabled.
 */
using UnityEngine;

[AddComponentMenu("Valvafen/Server Objects/Weapons/Weapon Particle Emitter Trigger")]
public partial class WeaponParticleEmitterTrigger : MonoBehaviour, IWeaponEffectTrigger
{
	/// <summary>
	/// Passes this component and the current equipped state to every trigger in all three lists.
	/// </summary>
	public void OnWeaponRebuilt(bool equipped)
	{
		foreach (InternalWeaponParticleTrigger tr in OnFireTriggers)
		{
			tr.Init(this, equipped);
		}
		foreach (InternalWeaponParticleTrigger tr in OnReloadBeganTriggers)
		{
			tr.Init(this, equipped);
		}
		foreach (InternalWeaponParticleTrigger tr in OnReloadFinishedTriggers)
		{
			tr.Init(this, equipped);
		}
	}
	
	public void OnFire()
	{
		if (!Enabled)
		{
			return;
		}
		foreach (InternalWeaponParticleTrigger tr in OnFireTriggers)
		{
			tr.Apply();
		}
	}

	private void OnReloadBegan()
	{
		if (!Enabled)
		{
			return;
		}
		foreach (InternalWeaponParticleTrigger tr in OnReloadBeganTriggers)
		{
			tr.Apply();
		}
	}

	private void OnReloadFinished()
	{
		if (!Enabled)
		{
			return;
		}
		foreach (InternalWeaponParticleTrigger tr in OnReloadFinishedTriggers)
		{
			tr.Apply();
		}
	}

	public void OnUpdate(bool hasAmmo, bool isReloading)
	{
		if (isReloading && !wasReloading)
		{
			OnReloadBegan();
		}
		else if (!isReloading && wasReloading)
		{
			OnReloadFinished();
		}
		// Recorded before the Enabled check, so a reload edge that occurs while disabled is
		// consumed and does not fire later once re-enabled.
		wasReloading = isReloading;
		// Unlike the game-object version, ticking is skipped entirely while disabled.
		if (!Enabled)
		{
			return;
		}
		foreach (InternalWeaponParticleTrigger tr in OnFireTriggers)
		{
			tr.Update();
		}
		foreach (InternalWeaponParticleTrigger tr in OnReloadBeganTriggers)
		{
			tr.Update();
		}
		foreach (InternalWeaponParticleTrigger tr in OnReloadFinishedTriggers)
		{
			tr.Update();
		}
	}

	/// <summary>
	/// Updates the equip state of every trigger without running Init again.
	/// </summary>
	public void OnWeaponEquipped(bool equipped)
	{
		foreach (InternalWeaponParticleTrigger tr in OnFireTriggers)
		{
			tr.SetEquipped(equipped);
		}
		foreach (InternalWeaponParticleTrigger tr in OnReloadBeganTriggers)
		{
			tr.SetEquipped(equipped);
		}
		foreach (InternalWeaponParticleTrigger tr in OnReloadFinishedTriggers)
		{
			tr.SetEquipped(equipped);
		}
	}
}
