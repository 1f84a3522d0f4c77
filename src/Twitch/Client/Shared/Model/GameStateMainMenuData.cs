/*
 * Carries an optional game definition id, which is null when omitted, and routes itself to the
 * handler's GoToMainMenu method.
 */
namespace Twitch.Client.Shared.Model
{
    public class GameStateMainMenuData : IGameStateData
    {
        public int? GameDefinitionId;

        public GameStateMainMenuData(int? gameDefId = null)
        {
            GameDefinitionId = gameDefId;
        }

        public void GoToGameState(IGameStateDataHandler handler)
        {
            handler.GoToMainMenu(this);
        }
    }
}
