using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.HomeServer
{
    public class LootNotificationEvent : CompactDataContract
    {
        /// <summary>
        /// The account is named by string, not Guid; Loot is null unless set.
        /// </summary>
        public string AccountName { get; set; }
        public LootPackage Loot { get; set; }
    }
}
