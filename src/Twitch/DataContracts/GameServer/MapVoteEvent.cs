using System;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Pairs a voter's AccountId with the chosen MapId, unlike MapVoteRequest, which holds no
    /// voter.
    /// </summary>
    public class MapVoteEvent : DataContract
    {
        public Guid AccountId { get; set; }
        public string MapId { get; set; }
    }
}
