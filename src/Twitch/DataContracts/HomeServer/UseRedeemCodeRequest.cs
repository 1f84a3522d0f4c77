using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class UseRedeemCodeRequest : DataContract
    {
        /// <summary>
        /// The code is sent as a string and is null if unset.
        /// </summary>
        public string RedeemCode { get; set; }
    }
}
