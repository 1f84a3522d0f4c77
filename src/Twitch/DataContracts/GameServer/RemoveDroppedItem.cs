using System.Collections;
using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    public class RemoveDroppedItem : DataContract
    {
        public int Id { get; set; }
        public int PlayerId { get; set; }
        /// <summary>
        /// An untyped Hashtable, left null unless the sender sets it.
        /// </summary>
        public Hashtable Actions { get; set; }
    }
}
