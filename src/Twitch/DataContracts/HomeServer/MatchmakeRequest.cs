using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class MatchmakeRequest : DataContract
    {
        public GameTypes GameType { get; set; }
        /// <summary>
        /// Each criterion has its own Enabled flag, and all flags are false by default.
        /// </summary>
        public bool GameTypeFilterEnabled { get; set; }
        public int GameVariationId { get; set; }
        public bool GameVariationFilterEnabled { get; set; }
        public string Map { get; set; }
        public bool MapFilterEnabled { get; set; }
        public bool IsCustom { get; set; }
        /// <summary>
        /// IsSpectator defaults to false.
        /// </summary>
        public bool IsSpectator { get; set; }
    }
}
