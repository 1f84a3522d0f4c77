using System;
using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts
{
    /// <summary>
    /// Sent through ContractSerializer, the member order sets the wire slots, so reordering these
    /// members changes what each slot means.
    /// </summary>
    public class ChatMessage : DataContract
    {
        public ChatMessageChannel Channel { get; set; }
        public string Message { get; set; }
        public Guid SenderId { get; set; }
        public string SenderName { get; set; }
    }
}
