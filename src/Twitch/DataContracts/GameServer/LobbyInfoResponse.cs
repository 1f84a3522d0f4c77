using System;
using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    public class LobbyInfoResponse : CompactDataContract
    {
        public Guid SessionId { get; set; }
        public string Map { get; set; }
        public int GameVariation { get; set; }
        public int Capacity { get; set; }
        /// <summary>
        /// Starts as an empty list, not null, so a lobby with no players sends zero entries.
        /// Nothing here keeps its count within Capacity.
        /// </summary>
        public List<Guid> Players { get; set; } = new List<Guid>();
    }
}
