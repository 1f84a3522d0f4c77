/*
 * Drives object-based weapon effects through three lists of internal triggers, for fire, reload
 * start and reload end. Each list is applied on its own event, ticked on every OnUpdate and hidden
 * on rebuild. The start and end of a reload are found by comparing each OnUpdate flag with the
 * previous one, stored in wasReloading.
 */
using UnityEngine;

[AddComponentMenu("Valvafen/Server Objects/Weapons/Weapon GameObject Trigger")]
public partial class WeaponGameObjectTrigger : MonoBehaviour, IWeaponEffectTrigger
{
	/// <summary>
	/// Hides every trigger in all three lists; the equipped flag is not read.
	/// </summary>
	public void OnWeaponRebuilt(bool equipped)
	{
		foreach (InternalWeaponGameObjectTrigger tr in OnFireTriggers)
		{
			tr.Hide();
		}
		foreach (InternalWeaponGameObjectTrigger tr in OnReloadBeganTriggers)
		{
			tr.Hide();
		}
		foreach (InternalWeaponGameObjectTrigger tr in OnReloadFinishedTriggers)
		{
			tr.Hide();
		}
	}

	public void OnFire()
	{
		if (!Enabled)
		{
			return;
		}
		
		// update the internal triggers
		foreach (InternalWeaponGameObjectTrigger tr in OnFireTriggers)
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
		
		// update the internal triggers
		foreach (InternalWeaponGameObjectTrigger tr in OnReloadBeganTriggers)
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
		
		// update the internal triggers
		foreach (InternalWeaponGameObjectTrigger tr in OnReloadFinishedTriggers)
		{
			tr.Apply();
		}
	}

	public void OnUpdate(bool hasAmmo, bool isReloading)
	{
		// A change from false to true fires OnReloadBegan once, and a change from true to false
		// fires OnReloadFinished once; an unchanged flag fires neither.
		if (isReloading && !wasReloading)
		{
			OnReloadBegan();
		}
		else if (!isReloading && wasReloading)
		{
			OnReloadFinished();
		}
		// Stored so the next call compares against this call's state.
		wasReloading = isReloading;
		// Ticking runs even while Enabled is false; only Apply is gated.
		foreach (InternalWeaponGameObjectTrigger tr in OnFireTriggers)
		{
			tr.Update();
		}
		foreach (InternalWeaponGameObjectTrigger tr in OnReloadBeganTriggers)
		{
			tr.Update();
		}
		foreach (InternalWeaponGameObjectTrigger tr in OnReloadFinishedTriggers)
		{
			tr.Update();
		}
	}

	public void OnWeaponEquipped(bool equipped)
	{
		// Only fire triggers are hidden on unequip; reload triggers keep their state.
		if (!equipped)
		{
			foreach (InternalWeaponGameObjectTrigger tr in OnFireTriggers)
			{
				tr.Hide();
			}
		}
	}
}
