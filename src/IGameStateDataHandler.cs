using Twitch.Client.Shared.Model;

/// <summary>
/// There is one method per state data type. A new type needs a method here and in every
/// implementer.
/// </summary>
public interface IGameStateDataHandler
{
	void GoToGameSession(GameStateGameSessionData data);
	void GoToLogin(GameStateLoginData data);
	void GoToMainMenu(GameStateMainMenuData data);
	void GoToTempMainMenu(GameStateTempMainMenuData data);
	void GoToAIMatch(GameStateAIMatchData data);
	void GoToTdAIMatch(GameStateTdAIMatchData data);
	void GoToGunRange(GameStateGunRangeData data);
	void GoToTutorial(GameStateTutorialData data);
	void GoToLobby(GameStateLobbyData data);
	void GoToEditorSession(GameStateEditorSessionData data);
	void GoToSteamLogin(GameStateSteamLoginData data);
}
