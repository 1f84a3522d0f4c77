using System;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    public class GameVariationVoteEvent : DataContract
    {
        /// <summary>
        /// AccountId names the voter. The request carries only the variation id.
        /// </summary>
        public Guid AccountId { get; set; }
        public int GameVariationId { get; set; }
    }
}
