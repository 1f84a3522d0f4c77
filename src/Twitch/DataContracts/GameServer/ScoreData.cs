using System;
using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    public class ScoreData : DataContract
    {
        public int PlayerId { get; set; }
        public Guid AccountId { get; set; }
        public TwitchTeams Team { get; set; }
        public int Score { get; set; }
        public int Kills { get; set; }
        public int Deaths { get; set; }
        public int Assists { get; set; }
        public int PWNs { get; set; }
        public int Captures { get; set; }

        /// <summary>
        /// Builds a ScoreData from the parameters through FromParams, then copies it into this
        /// instance.
        /// </summary>
        public void Initialize(Dictionary<byte, object> parameters)
        {
            Initialize(FromParams<ScoreData>(parameters));
        }

        /// <summary>
        /// Copies all nine fields, and a null other throws NullReferenceException. A field added to
        /// ScoreData must also be copied here.
        /// </summary>
        public void Initialize(ScoreData other)
        {
            PlayerId = other.PlayerId;
            AccountId = other.AccountId;
            Team = other.Team;
            Score = other.Score;
            Kills = other.Kills;
            Deaths = other.Deaths;
            Assists = other.Assists;
            PWNs = other.PWNs;
            Captures = other.Captures;
        }
    }
}
