/// <summary>
/// The underlying values follow this listing, from Cleanup = 0 to Waiting = 7. Any code that stores
/// or orders steps by number depends on this order.
/// </summary>
public enum RemotePlayerMeshBuildStep
{
	Cleanup,
	CombiningMeshes,
	CreatingArm,
	CreatingChest,
	CreatingHand,
	CreatingHead,
	CreatingLeg,
	Waiting,
}
