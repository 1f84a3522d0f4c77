using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    public class SendClientPlayerUseConsumable : DataContract
    {
        public string ItemID { get; set; }
        /// <summary>
        /// Starts empty, not null, so a use with no targets sends no ids.
        /// </summary>
        public List<int> TargetPlayerIds { get; set; } = new List<int>();
    }
}
