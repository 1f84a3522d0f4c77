/*
 * Drives the client-side look of server-simulated projectiles. On creation it works out a
 * visibility scale from the owner's hostility and weapon settings and applies it to the trail and
 * particle parts of the listed children. It also keeps the local player's weapon, which later sets
 * ragdoll force and distance-based damage when the server sends an Explode action. On removal it
 * stops those children emitting, and just before destruction it detaches any smoke effect so that
 * effect outlives the projectile.
 */
using System;
using System.Collections.Generic;

using ZALDATEC;

using UnityEngine;
using Twitch;
using Twitch.DataContracts.GameServer;

[AddComponentMenu("Valvafen/Server Objects/Imposters/Projectiles/Projectile Imposter")]
public partial class ProjectileImposter : Imposter
{
	/// <summary>
	/// Starts the list empty so the loops in OnImposterCreated and OnImposterRemove always have a
	/// collection to walk.
	/// </summary>
	public ProjectileImposter() : base()
	{
		GrenadeVisibilityControlledChildren = new List<Transform>();
	}
	
	#region Imposter Overrides
	protected override void OnImposterCreated(CreateImposter createData)
	{
		base.OnImposterCreated(createData);
		
		//set visibility properly for visibility controlled grenades
		float visibilityScalar = 1f;
		
		playerId = (int)createData.Properties[ParameterKey.PlayerID];
		// The weapon slot arrives as a boxed byte, so it is unboxed as byte before being converted
		// to the enum; unboxing straight to WeaponSlots would fail.
		WeaponSlots weaponSlot = (WeaponSlots)(byte)createData.Properties[ParameterKey.WeaponSlot];
		RemotePlayer player;
		// For a remote owner the scalars multiply: an enemy setting of 0.5 and a weapon setting of
		// 2 give 1.0. Weapon is only set for the local player's projectiles, so only those get
		// weapon-based force and damage on Explode.
		if( GameSession.RemotePlayers.TryGetValue(playerId, out player ) )
		{
			if(LocalPlayer.Instance != null && player.IsHostile)
			{
				visibilityScalar *= LocalPlayer.Instance.Settings.EnemyProjectileVisibilityScalar.GetValue();
			}
			RemotePlayerWeapon remoteWeapon = player.GetWeaponInSlot(weaponSlot);
			if(remoteWeapon != null)
			{
				visibilityScalar *= remoteWeapon.Settings.ProjectileVisibilityScalar.GetValue();
			}
		}
		else if (LocalPlayer.Instance != null && playerId == LocalPlayer.Instance.ServerId)
		{
			Weapon = LocalPlayer.Instance.GetWeaponInSlot(weaponSlot);
			if(Weapon != null)
			{
				visibilityScalar *= Weapon.Settings.ProjectileVisibilityScalar.GetValue();
			}				
		}
		// Keeps the scale positive and bounded: a product of 0 becomes 0.001, and 250 becomes 100.
		visibilityScalar = Mathf.Clamp( visibilityScalar, .001f, 100f );
		
		foreach( Transform child in GrenadeVisibilityControlledChildren )
		{
			if( child == null )
			{
				continue;	
			}
			TrailRenderer trailRenderer = child.GetComponent<TrailRenderer>();
			if( trailRenderer != null )
			{
				// Width scales the trail's thickness, and time scales how long its points last,
				// which sets its length.
				trailRenderer.startWidth *= visibilityScalar;
				trailRenderer.endWidth *= visibilityScalar;
				trailRenderer.time *= visibilityScalar;
			}
			ParticleEmitter emitter = child.GetComponent<ParticleEmitter>();						
			if( emitter != null )
			{
				// Energy is particle lifetime, so a smaller scale makes particles vanish sooner.
				emitter.maxEnergy *= visibilityScalar;
				emitter.minEnergy *= visibilityScalar;
			}
			ParticleAnimator animator = child.GetComponent<ParticleAnimator>();
			// Only slow down the particles if the ability is reducing the size, otherwise they will look
			// like they are still being created as they are disappearing
			if( visibilityScalar < 1f && animator != null )
			{
				animator.sizeGrow *= visibilityScalar;
			}		
		}		
	}
	
	protected override void OnImposterUpdateAction(ServerToImposter.ActionItem action)
	{
		base.OnImposterUpdateAction(action);
		
		switch (action.Code)
		{
			case (ServerToImposter.ActionCodes.Bounce):
				ServerToImposter.Bounce bounce = action as ServerToImposter.Bounce;
				AudioItem.Create(BounceSound, transform);
				break;
			case (ServerToImposter.ActionCodes.Explode):
				{
					ServerToImposter.Explode explode = action as ServerToImposter.Explode;
                	Vector3 center = explode.Center.ToUnityVector();

					if (PrefabToSpawnOnExplode != null)
					{
						Instantiate(PrefabToSpawnOnExplode, center, transform.rotation);
					}

					float radius = explode.Radius;
					float power = 1f;
					if(Weapon!=null)
					{
						power *= Weapon.Settings.RagdollForceMultiplier.GetValue();
					}
                    // Ragdolls, agents, Ignore Raycast and Default are always included; Skybox is
                    // added only in offline sessions.
                    int layermask = 1 << LayerMask.NameToLayer("Ragdoll"); // Interact with Ragdolls.
					layermask |= 1 << LayerMask.NameToLayer("Apex_Agent");
					layermask |= 1 << LayerMask.NameToLayer("Ignore Raycast");
					layermask |= 1 << LayerMask.NameToLayer("Default");
					if( GameSession.Instance.IsOfflineSession )
					{
						layermask |= 1 << LayerMask.NameToLayer("Skybox");
					}


					Collider[] colliders = Physics.OverlapSphere(center, radius, layermask);
					foreach(Collider hit in colliders)
					{
						if(hit is CharacterController)
						{
							AiBot bot = hit.GetComponent<AiBot>();
							if(bot!= null)
							{
								continue; // this is the owner of this projectile imposter
							} 
						}						
						if (hit.GetComponent<Rigidbody>() != null)
						{
							// Special case: any impostors should probably just get yanked around a bit
							hit.GetComponent<Rigidbody>().AddExplosionForce(power, center, radius, 2.0F); 
						}
						// With no known weapon the server's damage is used as is; otherwise damage
						// is recomputed from how far this collider is from the blast.
						int damage = explode.Damage;
	                 	if (Weapon != null)
						{
								float distanceSquared = 0;
								// Calculate actual distance of explode dmg
								// override colider case for mobile ragdoll system support
								// This calculation needs to happen here so that targets can be shot before the weapon fx trigger damage
								if (hit is CapsuleCollider)
								{
									CapsuleCollider capsule = hit as CapsuleCollider;
									// A capsule is treated as a vertical segment through its
									// center, extending half its height above and below, with the
									// capsule radius. The distance to that shape is squared to
									// match the other branch.
									Twitch.Math.Vector3 c1 = (hit.transform.position + capsule.center).ToTwitchVector();
									Twitch.Math.Vector3 c2 = c1;
									c1.Y -= capsule.height * 0.5f;
									c2.Y += capsule.height * 0.5f;
									float distanceToSegment = new Twitch.Math.Capsule(c1,c2,capsule.radius).DistanceTo(center.ToTwitchVector());
									distanceSquared = distanceToSegment * distanceToSegment;
								}
								else 
								{
									distanceSquared = (center - hit.transform.position).sqrMagnitude;
								}
								damage = (int)WeaponCalculator.CalculateProjectileExplosionDamage(Weapon.Settings,distanceSquared,GlobalGameData.Data.GameSettings.Player.CapsuleRadius);								
	                 	}
                		IShootableObject[] shootableObjects = GameObjectUtilities.GetComponentsOfInterface<IShootableObject>(hit.gameObject);
                   		foreach (IShootableObject shootableObject in shootableObjects)
                    	{
							// Offline, the attacker passed is the AI agent whose bot id matches
							// the projectile's owner, when a scene manager exists; online no
							// attacker is passed.
							if(shootableObject.CanBeHitByExplosion())
							{
								if( GameSession.Instance.IsOfflineSession )
								{
									//when I explode, I don't want to immediately kill myself
									shootableObject.HitByExplosion( damage, AiSceneManager.Instance == null ? null : AiSceneManager.Instance.GetAgentByBotId( playerId ), Weapon != null ? Weapon.Id : string.Empty );
								}
								else
								{
									shootableObject.HitByExplosion( damage, null, Weapon != null ? Weapon.Id : string.Empty );
								}	
							}
                 		}
					}
				}
				break;
		}
	}

	public override void DestroyingImposter()
	{
		base.DestroyingImposter();
		
		// Imposter calls this just before destroying the object; unparenting with the world
		// position kept leaves the smoke in place instead of destroying it with the projectile.
		SmokeGrenadeEffect smokeEffect = GetComponentInChildren<SmokeGrenadeEffect>();
		if(smokeEffect != null)
		{
			smokeEffect.transform.SetParent(null, true);
		}		
	}
	
	protected override void OnImposterRemove(RemoveImposter removeImposter)
	{
		// Stopping emission rather than removing the children lets particles already alive fade
		// out during the delay before destruction.
		foreach (Transform childT in GrenadeVisibilityControlledChildren)
		{
			if( childT == null )
			{
				continue;	
			}
			ParticleEmitter emitter = childT.GetComponent<ParticleEmitter>();
			if (emitter != null)
		    {
		        emitter.emit = false;
		    }
		}
	}

	#endregion Imposter Overrides
}
