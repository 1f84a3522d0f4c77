using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class PreDisconnectEvent : DataContract
    {
        public DisconnectReasonCode Reason { get; set; }
        /// <summary>
        /// ExtraInfo is free text beside the reason code and is null if unset.
        /// </summary>
        public string ExtraInfo { get; set; }
    }
}
