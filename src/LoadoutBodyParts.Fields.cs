public partial class LoadoutBodyParts
{
	public static string PREFAB_PATH;
	/// <summary>
	/// Nullable: null means no slot, which is distinct from the enum's zero member.
	/// </summary>
	public Twitch.BodyPartSlots? DefaultSlot;
}
