using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;
using Twitch.Math;

namespace Twitch.DataContracts.GameServer
{
    public class UpdateRemotePlayerState : CompactDataContract
    {
        public int PlayerId { get; set; }
        public int Timestamp { get; set; }
        public ushort Flags { get; set; }
        public Vector3 Position { get; set; }
        public Vector3 LookAt { get; set; }
        /// <summary>
        /// Health and FullHealth travel together; 50 with 100 means half health.
        /// </summary>
        public int Health { get; set; }
        public int FullHealth { get; set; }
        public int Armor { get; set; }
    }
}
