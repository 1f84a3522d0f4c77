/*
 * Carries an Ip string, a session Guid, an optional TwitchClient, a spectator flag and a password.
 * Only ip and sessionId are required, and the rest default to null or false. GoToGameState hands
 * the object to the handler's GoToGameSession method.
 */
using System;
using Steamworks;

namespace Twitch.Client.Shared.Model
{
    public class GameStateGameSessionData : IGameStateData
    {
        public string Ip;
        public Guid SessionId;
        public TwitchClient Client;
        public bool IsSpectator;
        public string Password;

        public GameStateGameSessionData(string ip, Guid sessionId, TwitchClient client = null, bool isSpectator = false,string password=null)
        {
            Ip = ip;
            SessionId = sessionId;
            Client = client;
            IsSpectator = isSpectator;
            Password = password;
        }

        public void GoToGameState(IGameStateDataHandler handler)
        {
            handler.GoToGameSession(this);
        }
    }
}
