using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    public class DestructibleStateChange : DataContract
    {
        public int ClientId { get; set; }
        /// <summary>
        /// NewState is a raw byte rather than an enum.
        /// </summary>
        public byte NewState { get; set; }
    }
}
