using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Both team scores travel together in one message.
    /// </summary>
    public class TeamScoreData : DataContract
    {
        public int TeamAScore { get; set; }
        public int TeamBScore { get; set; }
    }
}
