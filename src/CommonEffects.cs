public enum CommonEffects
{
	/// <summary>
	/// Unknown is 0, so a default-initialized value reads as Unknown.
	/// </summary>
	Unknown,
	AmmoGearPickup,
	Drop,
	Pickup,
	PickupSpawned,
	PickupTaken,
	RegenUsed,
}
