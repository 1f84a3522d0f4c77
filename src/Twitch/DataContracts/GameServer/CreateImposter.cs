using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;
using Twitch.Math;

namespace Twitch.DataContracts.GameServer
{
    public class CreateImposter : CompactDataContract
    {
        public int ImposterId { get; set; }
        public ImposterTypes Type { get; set; }
        public ImposterMovementTypes MovementType { get; set; }
        public Vector3 Position { get; set; }
        public Vector3 LookAt { get; set; }
        /// <summary>
        /// Timestamp is an int, as in CreateRemotePlayer.
        /// </summary>
        public int Timestamp { get; set; }
        public bool Visible { get; set; }
        /// <summary>
        /// Starts empty rather than null, with untyped values keyed by ParameterKey.
        /// </summary>
        public Dictionary<ParameterKey, object> Properties { get; set; } = new Dictionary<ParameterKey, object>();
    }
}
