using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class LocMessage : CompactDataContract
    {
        public ChatMessageChannel Channel { get; set; }
        public LocStrings LocString { get; set; }
        /// <summary>
        /// Params are ordered strings sent with LocString; the list starts empty.
        /// </summary>
        public List<string> Params { get; set; } = new List<string>();
    }
}
