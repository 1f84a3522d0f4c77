/// <summary>
/// Buff ids the client checks by name; 204 is the ammo regen pickup's buff.
/// </summary>
public enum BuffId
{
	TotalConversionAmmoRegen = 204,
}
