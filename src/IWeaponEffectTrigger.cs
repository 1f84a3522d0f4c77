public interface IWeaponEffectTrigger
{
	void OnFire();
	void OnWeaponEquipped(bool equipped);
	void OnWeaponRebuilt(bool equipped);
	/// <summary>
	/// Ammo and reload state are passed on every call rather than stored.
	/// </summary>
	void OnUpdate(bool hasAmmo, bool isReloading);
}
