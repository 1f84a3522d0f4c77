using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Carries one command as a plain string, with no separate field for arguments.
    /// </summary>
    public class SendCommand : DataContract
    {
        public string Command { get; set; }
    }
}
