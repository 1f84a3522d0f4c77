using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    public class NameplateUpdate : DataContract
    {
        public int PlayerId { get; set; }
        public NameplateState NameplateSetting { get; set; }

        /// <summary>
        /// Default is 0, so an unset setting leaves the nameplate at its default behaviour.
        /// </summary>
        public enum NameplateState : byte
        {
            Default,
            AlwaysShow,
            AlwaysHide,
        }
    }
}
