using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    /// <summary>
    /// Identifies the player by in-game int id only, not by account.
    /// </summary>
    public class RemoveRemotePlayer : DataContract
    {
        public int PlayerId { get; set; }
    }
}
