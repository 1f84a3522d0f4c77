using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts
{
    public class SendChatRequest : DataContract
    {
        public ChatMessageChannel Channel { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// The recipient is named by account name, not by account id.
        /// </summary>
        public string RecipientAccountName { get; set; }
    }
}
