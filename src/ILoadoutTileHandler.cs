public interface ILoadoutTileHandler
{
	/// <summary>
	/// Adding a tile kind means adding a method here and in every implementer.
	/// </summary>
	void AssignWeaponHandlers(WeaponLoadoutTile tile, ItemTileData data);
	void AssignPwnHandlers(PwnLoadoutTile tile, ItemTileData data);
	void AssignAvatarPartHandlers(AvatarItemLoadoutTile tile, ItemTileData data);
}
