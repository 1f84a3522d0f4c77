/*
 * Empty payload; GoToGameState routes it to the handler's GoToTempMainMenu, selecting that state
 * by type alone.
 */
namespace Twitch.Client.Shared.Model
{
    public class GameStateTempMainMenuData : IGameStateData
    {
        public GameStateTempMainMenuData()
        {
        }

        public void GoToGameState(IGameStateDataHandler handler)
        {
            handler.GoToTempMainMenu(this);
        }
    }
}
