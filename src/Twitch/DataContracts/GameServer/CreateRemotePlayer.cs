using System;
using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;
using Twitch.Math;

namespace Twitch.DataContracts.GameServer
{
    public class CreateRemotePlayer : CompactDataContract
    {
        public int PlayerId { get; set; }
        public Guid AccountId { get; set; }
        public string Name { get; set; }
        public TwitchTeams Team { get; set; }
        public Vector3 Position { get; set; }
        public Vector3 LookAt { get; set; }
        public int Timestamp { get; set; }
        public int Health { get; set; }
        public int Armor { get; set; }
        public bool WaitingToRespawn { get; set; }
        public WeaponSlots CurrentWeaponSlot { get; set; }
        /// <summary>
        /// Unlike CreatePlayerResponse, WeaponLoadout, AvatarLoadout and Skills start null. Only
        /// PwnLoadout and AppliedBuffs start empty.
        /// </summary>
        public PlayerWeaponLoadoutData WeaponLoadout { get; set; }
        public PlayerAvatarLoadoutData AvatarLoadout { get; set; }
        public List<string> PwnLoadout { get; set; } = new List<string>();
        public PlayerSkillsData Skills { get; set; }
        /// <summary>
        /// Reuses ApplyPlayerBuff, so each entry repeats its own PlayerId.
        /// </summary>
        public List<ApplyPlayerBuff> AppliedBuffs { get; set; } = new List<ApplyPlayerBuff>();
    }
}
