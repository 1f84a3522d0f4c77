using Vector3 = UnityEngine.Vector3;
using Twitch;
using Twitch.Math;
using UnityEngine;
using ZALDATEC;

[AddComponentMenu("Valvafen/Server Objects/Player")]
public partial class Player : MonoBehaviour, IShootableObject
{
	public virtual bool IsDead
	{
		get
		{
			return Health <= 0;
		}

		// Setting false has no effect. Only a Health change can bring a player back to life.
		set
		{
			// Can only be set to dead
			if (value)
			{
				Health = 0;
			}
		}
	}

	/// <summary>
	/// Cleanup all of our materials, which were instantiated from our original renderer materials
	/// </summary>
	protected virtual void OnDestroy()
	{
		foreach (var material in MaterialsToDestroy)
		{
			Destroy(material);
		}
	}

	public SkinnedMeshRenderer CharacterMesh { get; protected set; }
	public Nameplate Nameplate { get; protected set; }

	public virtual bool IsVisible
	{
		get { return isVisible; }
		protected set { isVisible = value; }
	}

	public virtual bool IsHostile
	{
		get { return true; }
	}

	/// <summary>
	/// Is this player within pwning range
	/// </summary>
	public bool IsInPwnRange
	{
		get
		{
			if (LocalPlayer.Instance == null)
			{
				return false;
			}

			// For a dead player the spine is measured, because a ragdoll's root can sit away from
			// the visible body.
			var pos = (IsDead ? SpineTransform.position : transform.position);
			var myPos = LocalPlayer.Instance.transform.position;
			var sqrdist = (pos - myPos).sqrMagnitude;

			var range = LocalPlayer.Instance.Settings.PWNRange.GetValue();

			// Squared distances are compared, so no square root is taken. For example, a range of
			// 3 accepts a squared distance of up to 9.
			return sqrdist <= range * range;
		}
	}

	public virtual bool IsPwnable
	{
		get
		{
			// All three must hold: dead, still inside the pwnable window, and in range.
			return IsDead && pwnableUntill > Time.time && IsInPwnRange;
		}
	}

	public float PwnableUntill
	{
		get
		{
			return pwnableUntill;
		}

		set
		{
			pwnableUntill = value;
		}
	}

	/// <summary>
	/// The base type returns empty spheres. Subtypes supply the real ones.
	/// </summary>
	public virtual Sphere GetHeadshotSphere()
	{
		return new Sphere();
	}

	public virtual Sphere GetNutshotSphere()
	{
		return new Sphere();
	}

	public virtual void UpdateSilhouetteScale(float percent)
	{

	}

	/// <summary>
	/// This flag indicates that the player is hard to kill. Makes the Black Death perk much more useful.
	/// </summary>
	public virtual bool IsTerminator
	{
		get
		{
			// this should be buff ID 301
			return Buffs.HasBuff(301);
		}
	}

	public virtual void Targeted()
	{
		if (Nameplate != null)
		{
			Nameplate.IsVisible = true;
		}
	}

	public virtual bool CanBeHitByBullet()
	{
		return true;
	}

	/// <summary>
	/// Hits this object with a ray
	/// </summary>
	/// <param name="pos">The spot where the player was hit</param>
	/// <param name="damage">How much health the player should lose</param>
	/// <param name="flags">Any special flags this hit might have (crit/bleed head)</param>
	/// <param name="attacker">The ILivingEntity that hit this player, might be null</param>
	/// <param name="weaponid">The weapon string id that was used (or "explosion" or "bleed")</param>
	public virtual void HitByBullet(Vector3 pos, int damage, WeaponFireFlags flags = WeaponFireFlags.None, ILivingEntity attacker = null, string weaponid = "")
	{
		PopcornText.RegisterHit(pos, damage);
	}

	public virtual bool CanBeHitByExplosion()
	{
		return true;
	}

	/// <summary>
	/// Hit by an explosion
	/// </summary>
	/// <param name="damage">How much health the player should lose</param>
	/// <param name="attacker">The ILivingEntity that hit this player, might be null</param>
	/// <param name="weaponid">The weapon string id that was used (or "explosion" or "bleed")</param>
	public virtual void HitByExplosion(int damage, ILivingEntity attacker = null, string weaponid = "")
	{
		Debug.LogError("GotHit");
	}

	public virtual bool CanBeHitByMelee()
	{
		return true;
	}

	/// <summary>
	/// Hit by a melee player
	/// </summary>
	/// <param name="damage">How much health the player should lose</param>
	/// <param name="flags">Any special flags this hit might have (crit)</param>
	/// <param name="attacker">The ILivingEntity that hit this player, might be null</param>
	/// <param name="weaponid">The weapon string id that was used (or "explosion" or "bleed")</param>
	public virtual void HitByMelee(int damage, WeaponFireFlags flags = WeaponFireFlags.None, ILivingEntity attacker = null, string weaponid = "")
	{

	}

    public virtual bool CanReceiveDecals()
    {
        return false;
    }

	public void OnDrawGizmosSelected()
	{
		Gizmos.matrix = Matrix4x4.identity;
		// The spheres are drawn only in play mode with the game data loaded. They use world
		// coordinates, hence the identity matrix.
		if (Application.isPlaying && GlobalGameData.Data != null)
		{
			// Nutshot sphere
			var nutshotSphere = GetNutshotSphere();
			Gizmos.color = new Color(0.8f, 0.2f, 0f, 0.2f);
			Gizmos.DrawSphere(nutshotSphere.Center.ToUnityVector(), nutshotSphere.Radius);
			Gizmos.color = new Color(0.8f, 0.2f, 0f, 1f);
			Gizmos.DrawWireSphere(nutshotSphere.Center.ToUnityVector(), nutshotSphere.Radius);

			// Headshot sphere
			var headshotSphere = GetHeadshotSphere();
			Gizmos.color = new Color(0.8f, 0.1f, 0f, 0.2f);
			Gizmos.DrawSphere(headshotSphere.Center.ToUnityVector(), headshotSphere.Radius);
			Gizmos.color = new Color(0.8f, 0.1f, 0f, 1f);
			Gizmos.DrawWireSphere(headshotSphere.Center.ToUnityVector(), headshotSphere.Radius);
		}
	}
}
