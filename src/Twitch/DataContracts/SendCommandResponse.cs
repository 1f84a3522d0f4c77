using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts
{
    public class SendCommandResponse : DataContract
    {
        public int Id { get; set; }
        /// <summary>
        /// Handled is false by default, until set.
        /// </summary>
        public bool Handled { get; set; }
    }
}
