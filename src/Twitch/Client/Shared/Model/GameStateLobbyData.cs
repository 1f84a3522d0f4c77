/*
 * Carries an Ip string and a session Guid, both required by the constructor, and routes itself to
 * the handler's GoToLobby.
 */
using System;

namespace Twitch.Client.Shared.Model
{
    public class GameStateLobbyData : IGameStateData
    {
        public string Ip;
        public Guid SessionId;

        public GameStateLobbyData(string ip, Guid sessionId)
        {
            Ip = ip;
            SessionId = sessionId;
        }

        public void GoToGameState(IGameStateDataHandler handler)
        {
            handler.GoToLobby(this);
        }
    }
}
