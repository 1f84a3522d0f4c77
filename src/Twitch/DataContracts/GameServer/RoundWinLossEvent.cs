using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    public class RoundWinLossEvent : DataContract
    {
        /// <summary>
        /// Carries only the winning team; the losing side is not stated.
        /// </summary>
        public TwitchTeams winningTeam { get; set; }
    }
}
