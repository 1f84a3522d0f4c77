namespace Twitch
{
	public enum TwitchTeams : byte
	{
		None,
		TeamA,
		TeamB,
		Free,
		Observer,
		Neutral,
		Friendly,
		Enemy,
		AI,
		SinglePlayer,
		/// <summary>
		/// Aliases share the value of the name they equal, so ToString may return either name.
		/// </summary>
		Unassigned = None,
		Red = TeamA,
		TEAM1 = TeamA,
		Team36 = TeamA,
		ConfederateStates = TeamA,
		BLUE = TeamB,
		B = TeamB,
		TEAM2 = TeamB,
		TeamLeg = TeamB,
		TheIndustry = TeamB,
		FFA = Free,
		Observers = Observer,
		Twitch = AI,
	}
}
