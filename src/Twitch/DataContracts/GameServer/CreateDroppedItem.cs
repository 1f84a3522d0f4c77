using System.Collections;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;
using Twitch.Math;

namespace Twitch.DataContracts.GameServer
{
    public class CreateDroppedItem : DataContract
    {
        public int Id { get; set; }
        public DroppedItemTypes ItemType { get; set; }
        public Vector3 Position { get; set; }
        /// <summary>
        /// An untyped Hashtable that starts null. Its keys are not fixed by this type.
        /// </summary>
        public Hashtable Actions { get; set; }
    }
}
