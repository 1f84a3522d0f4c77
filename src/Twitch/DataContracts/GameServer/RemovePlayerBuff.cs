using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    public class RemovePlayerBuff : CompactDataContract
    {
        public int PlayerId { get; set; }
        /// <summary>
        /// BuffId is a short, narrower than the int ids used for players.
        /// </summary>
        public short BuffId { get; set; }
    }
}
