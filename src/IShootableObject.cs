using Twitch;
using UnityEngine;
using ZALDATEC;

public interface IShootableObject
{
	void Targeted();
	bool CanReceiveDecals();
	bool CanBeHitByBullet();
	/// <summary>
	/// Optional parameters default to no flags, no attacker and an empty weapon id.
	/// </summary>
	void HitByBullet(Vector3 pos, int damage, WeaponFireFlags flags = WeaponFireFlags.None, ILivingEntity attacker = null, string weaponid = "");
	bool CanBeHitByExplosion();
	void HitByExplosion(int damage, ILivingEntity attacker = null, string weaponid = "");
	bool CanBeHitByMelee();
	void HitByMelee(int damage, WeaponFireFlags flags = WeaponFireFlags.None, ILivingEntity attacker = null, string weaponid = "");
}
