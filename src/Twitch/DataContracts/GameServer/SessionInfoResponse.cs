using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    public class SessionInfoResponse : DataContract
    {
        public GameTypes GameType { get; set; }
        public int VariationId { get; set; }
        public SessionTypes SessionType { get; set; }
        public string TwitchScene { get; set; }
        /// <summary>
        /// Players and spectators are counted separately, each with its own maximum; NumConnections
        /// is a third count.
        /// </summary>
        public int NumPlayers { get; set; }
        public int MaxPlayers { get; set; }
        public int NumSpectators { get; set; }
        public int MaxSpectators { get; set; }
        public int NumConnections { get; set; }
        public bool AllowConsumables { get; set; }
        public bool ForceRespawn { get; set; }
    }
}
