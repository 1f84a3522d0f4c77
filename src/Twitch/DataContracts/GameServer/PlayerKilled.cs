using System;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Names the killer both by in-game PlayerId and by AccountId, and the weapon by a string id.
    /// </summary>
    public class PlayerKilled : DataContract
    {
        public int DeadPlayerId { get; set; }
        public int KillerPlayerId { get; set; }
        public Guid KillerAccountId { get; set; }
        public string KillingWeaponId { get; set; }
        public DamageFlags DamageFlags { get; set; }
    }
}
