namespace Twitch
{
	public enum BodyPartSlots
	{
		Head,
		Chest,
		Arms,
		Hands,
		Legs,
		Club,
		PRIMARY_WEAPON,
		SECONDARY_WEAPON,
		EMOTE,
		/// <summary>
		/// The aliases share values (Helmet equals Head), so ToString on a shared value may print
		/// either name.
		/// </summary>
		Helmet = Head,
		Torso = Chest,
		BODY = Chest,
		Arm = Arms,
		RightArm = Arms,
		Hand = Hands,
		RightHand = Hands,
		Gloves = Hands,
		Leg = Legs,
	}
}
