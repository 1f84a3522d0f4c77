public enum InternalWeaponShaderUpdateTriggerTypes
{
	/// <summary>
	/// Value 0, so an unset trigger type means AlwaysUpdate.
	/// </summary>
	AlwaysUpdate,
	OnlyIfHasAmmo,
	OnlyIfNotReloading,
	OnlyIfOutOfAmmo,
	OnlyIfReloading,
}
