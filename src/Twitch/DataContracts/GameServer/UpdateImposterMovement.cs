using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;
using Twitch.Math;

namespace Twitch.DataContracts.GameServer
{
    public class UpdateImposterMovement : CompactDataContract
    {
        public int ImposterId { get; set; }
        /// <summary>
        /// One int Timestamp is stored with both the position and the look target.
        /// </summary>
        public int Timestamp { get; set; }
        public Vector3 Position { get; set; }
        public Vector3 LookAt { get; set; }
    }
}
