using System;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Answer to a join request; Code says whether the game server accepted it.
    /// </summary>
    public class JoinSessionResponse : CompactDataContract
    {
        public JoinSessionResponseCode Code { get; set; }
        public Guid SessionId { get; set; }
        public string TwitchScene { get; set; }
    }
}
