using ZALDATEC;
using Twitch;
using Twitch.DataContracts.GameServer;
using static Twitch.DataContracts.GameServer.ServerToImposter;
using UnityEngine;

public partial class OfflineSessionGrenade
{
	public int DamagePerRound;
	public float ExplodeAt;
	public ProjectileImposter imposter;
	public Quaternion initialRotation;
	/// <summary>
	/// Three separate actions: one on expiry, one on hitting geometry, one on hitting a hostile.
	/// </summary>
	public ProjectileHitActions ProjectileActionOnExpire;
	public ProjectileHitActions ProjectileActionOnGeoHit;
	public ProjectileHitActions ProjectileActionOnHostileHit;
	public float ProjectileBounceRestitution;
	public float ProjectileMaxLifetime;
	public float ProjectileMaxRadius;
	public float ProjectileOptimalRadius;
}
