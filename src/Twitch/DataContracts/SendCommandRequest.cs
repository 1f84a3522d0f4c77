using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts
{
    public class SendCommandRequest : DataContract
    {
        /// <summary>
        /// Id is an int and Command is free text.
        /// </summary>
        public int Id { get; set; }
        public string Command { get; set; }
    }
}
