/*
 * Simulates a thrown grenade locally with Unity physics. Init copies projectile settings from a
 * player weapon or a bot weapon, adds a sphere collider with a bouncy material and a rigidbody
 * with the launch velocity, and schedules expiry. Update holds the launch rotation and expires the
 * grenade when its time runs out. Collisions pick an action depending on whether a Player was hit.
 * Explosions go out as an Explode action through the ProjectileImposter, and in AI sessions they
 * are also reported to AiSceneManager as threat events.
 */
using ZALDATEC;
using Twitch;
using Twitch.DataContracts.GameServer;
using static Twitch.DataContracts.GameServer.ServerToImposter;
using UnityEngine;

public partial class OfflineSessionGrenade : MonoBehaviour
{
	/// <summary>
	/// Passed as the source entity in the AI threat events raised by Bounce and Explode.
	/// </summary>
	public ILivingEntity sourceEntity { get; set; }
	
	/// <summary>
	/// A player weapon wins if both are given; if neither is given, the projectile fields keep
	/// their current values.
	/// </summary>
	void InitWeaponVariables(WeaponScript weapon = null, BotWeaponScript botweapon = null)
	{
		//weapons women and children are all different!
		if(weapon != null)
		{
			ProjectileBounceRestitution = weapon.Settings.ProjectileBounceRestitution.GetValue();			
			ProjectileMaxLifetime = weapon.Settings.ProjectileMaxLifetime.GetValue();
			ProjectileActionOnExpire = weapon.Settings.ProjectileActionOnExpire.GetValue();
			ProjectileActionOnGeoHit = weapon.Settings.ProjectileActionOnGeoHit.GetValue();
			ProjectileActionOnHostileHit = weapon.Settings.ProjectileActionOnHostileHit.GetValue();
			ProjectileMaxRadius = weapon.Settings.ProjectileMaxRadius.GetValue();
			DamagePerRound = weapon.Settings.DamagePerRound.GetValue();
			ProjectileOptimalRadius = weapon.Settings.ProjectileOptimalRadius.GetValue();
		}
		else if(botweapon != null)
		{
			ProjectileBounceRestitution = botweapon.Settings.ProjectileBounceRestitution.GetValue();			
			ProjectileMaxLifetime = botweapon.Settings.ProjectileMaxLifetime.GetValue();
			ProjectileActionOnExpire = botweapon.Settings.ProjectileActionOnExpire.GetValue();
			ProjectileActionOnGeoHit = botweapon.Settings.ProjectileActionOnGeoHit.GetValue();
			ProjectileActionOnHostileHit = botweapon.Settings.ProjectileActionOnHostileHit.GetValue();
			ProjectileMaxRadius = botweapon.Settings.ProjectileMaxRadius.GetValue();
			DamagePerRound = botweapon.Settings.DamagePerRound.GetValue();
			ProjectileOptimalRadius = botweapon.Settings.ProjectileOptimalRadius.GetValue();
			
		}
	}
	
	public void Init(Vector3 velocity, WeaponScript weapon = null, BotWeaponScript botweapon = null, int OwnerId = 0)
	{
		InitWeaponVariables(weapon, botweapon);
		gameObject.layer = LayerMask.NameToLayer("dynamic objects");
		initialRotation = transform.rotation;
		gameObject.AddComponent<SphereCollider>();
		// Each grenade gets its own material, so setting bounciness affects only this collider.
		GetComponent<Collider>().material = new PhysicMaterial();
		GetComponent<Collider>().material.bounciness = ProjectileBounceRestitution;
		gameObject.AddComponent<Rigidbody>();
		GetComponent<Rigidbody>().velocity = velocity;
		// ExplodeAt is an absolute time; for example Time.time 10 with a lifetime of 3 gives 13.
		// The value -1 marks "nothing pending" for Update.
		ExplodeAt = Time.time + ProjectileMaxLifetime;
		
		// A ProjectileImposter must already be on this object; Remove and Explode both depend on
		// it.
		imposter = GetComponent<ProjectileImposter>();
		imposter.Weapon = weapon;
		imposter.playerId = OwnerId;
		
		// This is a scene-wide search run once, so it covers only the non-blocking colliders that
		// exist and are enabled at this moment.
		TwitchColliderData[] allColliders = (TwitchColliderData[]) FindObjectsOfType(typeof(TwitchColliderData));
		
		foreach (TwitchColliderData col in allColliders)
		{
			if (col.BlocksProjectiles == false && col.GetComponent<Collider>().enabled)
			{
				Physics.IgnoreCollision(GetComponent<Collider>(), col.GetComponent<Collider>());
			}
		}
	}
	
	void Update()
	{
		// Reapplying the stored rotation every frame cancels the spin the rigidbody picks up, so
		// the grenade keeps its launch orientation.
		transform.rotation = initialRotation;
		if (ExplodeAt > -1.0f && Time.time > ExplodeAt)
		{
			Expire();
		}
	}
	
	void Expire()
	{
		
		// Only Remove skips the blast; every other expire action, such as Stick or None, explodes.
		switch (ProjectileActionOnExpire)
		{
			case ProjectileHitActions.Remove:
				Remove();
				break;
			default:
				Explode();
				break;
		}
	}
	
	void Remove()
	{
		// The imposter is told first, while the object still exists.
		imposter.DestroyingImposter();
		Destroy(gameObject);
	}
	
	void Stick()
	{
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		GetComponent<Rigidbody>().useGravity = false;
		GetComponent<Collider>().enabled = false;
	}
	
	void Bounce(Vector3 normal)
	{
		// Mirrors the velocity about the contact normal; for example (1,-1,0) against a floor
		// normal (0,1,0) becomes (1,1,0).
		GetComponent<Rigidbody>().velocity = Vector3.Reflect(GetComponent<Rigidbody>().velocity, normal);
		
		// A threat event is raised only if an AiSceneManager exists.
		if (AiSceneManager.Instance != null)
		{
			// Offline & TDAI Session
			AiSceneManager.Instance.OnGlobalThreatEvent(WorldEventType.GrenadeBounce, ThreatType.Event, sourceEntity, -1, transform.position);
		}
	}
	
	void Explode()
	{
		//boom dude!
		UpdateImposterActions uia = new UpdateImposterActions();
		Explode explode = new Explode();
		explode.Radius = ProjectileMaxRadius;
		// The damage is narrowed to a byte, so DamagePerRound must stay within 0 to 255 to pass
		// through unchanged.
		explode.Damage = (byte)DamagePerRound;
		explode.Center = transform.position.ToTwitchVector();
		
		uia.Actions.Add(explode);
		
		ProjectileImposter projectileImposter = GetComponent<ProjectileImposter>();
		projectileImposter.ProcessUpdateImposterActions(uia);
		// Clearing the timer stops Update from calling Expire a second time.
		ExplodeAt = -1.0f;
		
		//offline
		Remove();
		
		// Remove only schedules destruction for the end of the frame, so transform.position is
		// still readable here.
		if (GunRangeManager.Instance != null && GlobalGameData.Data.GameSettings.ShowGrenadeExplosionSpheres)
		{
			// Colored balls
			GrenadeExplosionSphere.Create(transform.position, (float)ProjectileOptimalRadius, (float)ProjectileMaxRadius);
		}
		
		// This check tests the session kind, not whether an AiSceneManager exists.
		if (GameSession.Instance.IsAISession || GameSession.Instance.IsTdAISession)
		{
			// Offline & TDAI Session
			AiSceneManager.Instance.OnGlobalThreatEvent(WorldEventType.GrenadeExplosion, ThreatType.Event, sourceEntity, -1, transform.position);
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		// Only the first contact's normal is used.
		HandleCollision(collision.gameObject, collision.contacts[0].normal);
	}
	
	void OnTriggerEnter(Collider triggerCollider)
	{
		// A trigger gives no contact normal, so zero is passed.
		HandleCollision(triggerCollider.gameObject, Vector3.zero);
	}
	
	private void HandleCollision(GameObject collidedWith, Vector3 normal)
	{
		
		// The geometry action is the default; any hit where GetComponentInParents finds a Player
		// uses the hostile action instead.
		ProjectileHitActions action = ProjectileActionOnGeoHit;
		
		Player player = collidedWith.GetComponentInParents<Player>();
		if (player != null)
		{
			action = ProjectileActionOnHostileHit;
		}
		
		// Actions other than None, Stick and Explode, such as Remove, do nothing on collision.
		switch (action)
		{
			case ProjectileHitActions.None:
				break;
				
			case ProjectileHitActions.Stick:
				Stick();
				break;
				
			case ProjectileHitActions.Explode:
				Explode();
				break;
		}
	}
	
	
}
