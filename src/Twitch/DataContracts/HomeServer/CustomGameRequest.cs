using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class CustomGameRequest : DataContract
    {
        public string SessionName { get; set; }
        public System.Guid Creator { get; set; }
        public int GameVariationId { get; set; }
        /// <summary>
        /// Several maps can be listed; the list starts empty, not null.
        /// </summary>
        public List<string> Maps { get; set; } = new List<string>();
        /// <summary>
        /// Each min has a matching max; this type does not check that min ≤ max.
        /// </summary>
        public int MinPlayers { get; set; }
        public int MaxPlayers { get; set; }
        public int MinLevel { get; set; }
        public int MaxLevel { get; set; }
        public int MaxOCR { get; set; }
        public int InitialPlayerLevel { get; set; }
        public int SecondsPerRound { get; set; }
        /// <summary>
        /// The flag and Password are independent fields.
        /// </summary>
        public bool PasswordProtected { get; set; }
        public string Password { get; set; }
        public bool AllowPowerupSpawns { get; set; }
        public bool AllowWeaponSpawns { get; set; }
        public bool AllowSpectators { get; set; }
    }
}
