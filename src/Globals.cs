public static class Globals
{
	/// <summary>
	/// Values follow declaration order, from CONCRETE = 0 to BRICK = 14. Inserting or reordering
	/// members renumbers them.
	/// </summary>
	public enum matID
	{
		CONCRETE,
		DIRT,
		FLESH,
		FOLIAGE,
		GLASS,
		METAL,
		MUD,
		PAPER,
		PLASTER,
		PLASTIC,
		SAND,
		STONE,
		WATER,
		WOOD,
		BRICK,
	}
}
