using System;
using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    public class AdminRequestPlayerListResponse : CompactDataContract
    {
        /// <summary>
        /// Defaults to an empty array rather than null, so an empty player list can be read without
        /// a null check.
        /// </summary>
        public PlayerData[] players { get; set; } = new PlayerData[0];

        public class PlayerData
        {
            public int playerId { get; set; }
            public Guid accountId { get; set; }
            public string accountName { get; set; }
            public string ip { get; set; }
            public ulong steamId { get; set; }
        }
    }
}
