/*
 * Routes to the handler's GoToLogin; the public onDone callback stays null unless a caller assigns
 * it.
 */
using System;

namespace Twitch.Client.Shared.Model
{
    public class GameStateLoginData : IGameStateData
    {
        public Action onDone;

        public GameStateLoginData()
        {
        }

        public void GoToGameState(IGameStateDataHandler handler)
        {
            handler.GoToLogin(this);
        }
    }
}
