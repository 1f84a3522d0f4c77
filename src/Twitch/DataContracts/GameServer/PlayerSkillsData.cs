using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    public class PlayerSkillsData
    {
        /// <summary>
        /// Holds short ids and starts empty, so a player with no skills sends an empty list.
        /// </summary>
        public List<short> Skills { get; set; } = new List<short>();
    }
}
