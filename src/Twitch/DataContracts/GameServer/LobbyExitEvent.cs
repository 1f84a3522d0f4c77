using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Carries only the length of the countdown, as a float.
    /// </summary>
    public class LobbyExitEvent : DataContract
    {
        public float CountdownTime { get; set; }
    }
}
