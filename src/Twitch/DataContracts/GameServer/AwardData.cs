using Twitch;
using Twitch.DataContracts.HomeServer;
using Twitch.DataContracts.Profile;

namespace Twitch.DataContracts.GameServer
{
    public class AwardData : CompactDataContract
    {
        public GameplayAwardCodes AwardCode { get; set; }
        public LootPackage LootPackage { get; set; }

        /// <summary>
        /// The parameterless path keeps LootPackage non-null and leaves AwardCode at its default.
        /// </summary>
        public AwardData()
        {
            LootPackage = new LootPackage();
        }

        public AwardData(GameplayAwardCodes awardCode, int coins, int gxp, int oxp)
        {
            AwardCode = awardCode;
            LootPackage = new LootPackage { Coins = coins, GXP = gxp, OXP = oxp };
        }

        public static AwardData FromGameplayAwardDefinition(GameplayAwardDefinition definition)
        {
            // Always passes 0 for OXP. Only coins and GXP come from the definition.
            return new AwardData(definition.AwardCode, definition.RewardCoins, definition.RewardGXP, 0);
        }
    }
}
