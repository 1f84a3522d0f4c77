public interface IWeaponEffectTrigger
{
	void OnFire();
}
