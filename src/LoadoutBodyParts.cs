public partial class LoadoutBodyParts : BaseLoadoutView
{
	public LoadoutBodyParts()
	{
	}

	/// <summary>
	/// Sets the body-parts loadout prefab path before the type is first used.
	/// </summary>
	static LoadoutBodyParts()
	{
		LoadoutBodyParts.PREFAB_PATH = "Prefabs/UI/Loadout/LoadoutBodyParts";
	}
}
