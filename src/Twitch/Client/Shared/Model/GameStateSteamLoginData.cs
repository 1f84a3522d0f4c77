/*
 * Empty payload; GoToGameState routes it to the handler's GoToSteamLogin, so the type alone
 * selects the state.
 */
namespace Twitch.Client.Shared.Model
{
    public class GameStateSteamLoginData : IGameStateData
    {
        public GameStateSteamLoginData()
        {
        }

        public void GoToGameState(IGameStateDataHandler handler)
        {
            handler.GoToSteamLogin(this);
        }
    }
}
