using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    public class ApplyPlayerBuff : CompactDataContract
    {
        public int PlayerId { get; set; }
        public short BuffId { get; set; }
        public int ExpireTime { get; set; }
        public BuffFlags Flags { get; set; }
        /// <summary>
        /// Starts empty, so a buff with no stat changes still has a non-null Stats.
        /// </summary>
        public Dictionary<string, float> Stats { get; set; } = new Dictionary<string, float>();
    }
}
