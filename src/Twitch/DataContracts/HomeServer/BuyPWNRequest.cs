using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class BuyPWNRequest : DataContract
    {
        /// <summary>
        /// PWNID is a string id and is null when not set.
        /// </summary>
        public string PWNID { get; set; }
    }
}
