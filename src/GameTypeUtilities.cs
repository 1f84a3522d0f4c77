using Twitch;

public static class GameTypeUtilities
{
	/// <summary>
	/// Any GameTypes value not listed, including members added later, returns false.
	/// </summary>
	public static bool IsTeamGame(this GameTypes gameType)
	{
		switch (gameType)
		{
			case GameTypes.TDM:
			case GameTypes.CTF:
			case GameTypes.CaptureControl:
			case GameTypes.KingOfTheHill:
			case GameTypes.DomCTF:
			case GameTypes.AiTeamDeathmatch:
			case GameTypes.AiTeamDeathmatch_NPC:
			case GameTypes.TonkDominationCTF:
			case GameTypes.TonkFlagCaptureTDM:
			case GameTypes.TonkEliminationPaintball:
			case GameTypes.TonkOffensiveTDMCaptureAndHold:
			case GameTypes.ACF:
				return true;
			default:
				return false;
		}
	}
}
