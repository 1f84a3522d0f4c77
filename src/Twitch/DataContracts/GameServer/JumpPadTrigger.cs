using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Carries only the jump pad's Id; which player triggered it is not part of the message.
    /// </summary>
    public class JumpPadTrigger : DataContract
    {
        public int Id { get; set; }
    }
}
