/*
 * Counts hits on a prop and runs each configured action when the hit count reaches that action's
 * BulletCountTrigger. An action can spawn prefabs, swap materials or hide the renderer. Bullets,
 * explosions and melee each count as one hit, and damage is ignored. Awake snapshots the renderer
 * state so Reset can restore it and zero the count.
 */
using ZALDATEC;
using Twitch;
using UnityEngine;

[AddComponentMenu("Valvafen/Utility/Object Exploder")]
public partial class ObjectExploder : MonoBehaviour, IShootableObject
{
	private void Awake()
	{
		if (this.RendererToAffect != null)
		{
			this.startingMaterials = this.RendererToAffect.sharedMaterials;
			this.startingRendererEnabled = this.RendererToAffect.enabled;
		}
	}

	public void Reset()
	{
		if (this.RendererToAffect != null)
		{
			this.RendererToAffect.sharedMaterials = this.startingMaterials;
			this.RendererToAffect.enabled = this.startingRendererEnabled;
		}
		this.BulletCount = 0;
	}

	public bool CanBeHitByBullet()
	{
		return true;
	}

	public void HitByBullet(Vector3 pos, int damage, WeaponFireFlags flags = default(WeaponFireFlags), ILivingEntity attacker = null, string weaponid = "")
	{
		this.BulletCount++;
		foreach (ObjectExploder.ObjectExploderAction objectExploderAction in this.Actions)
		{
			// Exact equality means each action fires only on that one hit. Two actions with the
			// same trigger both fire on it, in list order.
			if (objectExploderAction.BulletCountTrigger == this.BulletCount)
			{
				this.ApplyAction(objectExploderAction);
			}
		}
	}

	public bool CanBeHitByExplosion()
	{
		return true;
	}

	public void HitByExplosion(int damage, ILivingEntity attacker = null, string weaponid = "")
	{
		// Explosion and melee hits go through the bullet path with no position, flags or attacker.
		this.HitByBullet(Vector3.zero, damage, default(WeaponFireFlags), null, string.Empty);
	}

	public bool CanBeHitByMelee()
	{
		return true;
	}

	public void HitByMelee(int damage, WeaponFireFlags flags = default(WeaponFireFlags), ILivingEntity attacker = null, string weaponid = "")
	{
		this.HitByBullet(Vector3.zero, damage, default(WeaponFireFlags), null, string.Empty);
	}

	public void Targeted()
	{
	}

	public bool CanReceiveDecals()
	{
		return false;
	}

	private void ApplyAction(ObjectExploder.ObjectExploderAction action)
	{
		if (action.PrefabsToSpawn != null)
		{
			foreach (GameObject original in action.PrefabsToSpawn)
			{
				// Spawned copies take this object's position and rotation and have no parent.
				Object.Instantiate<GameObject>(original, base.transform.position, base.transform.rotation);
			}
		}
		if (this.RendererToAffect != null)
		{
			// A null or empty material array leaves the current materials unchanged.
			if (action.MaterialsToSwap != null && action.MaterialsToSwap.Length > 0)
			{
				this.RendererToAffect.sharedMaterials = action.MaterialsToSwap;
			}
			if (action.DisableRenderer)
			{
				this.RendererToAffect.enabled = false;
			}
		}
	}

	[System.Serializable]
	public partial class ObjectExploderAction
	{
	}
}
