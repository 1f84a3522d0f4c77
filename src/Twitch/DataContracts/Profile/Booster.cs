using Twitch;
using Twitch.DataContracts.GameServer;
using Twitch.DataContracts.HomeServer;

namespace Twitch.DataContracts.Profile
{
    /// <summary>
    /// One bonus multiplier for a category, with the minutes it has left.
    /// </summary>
    public class Booster
    {
        public BoosterCategories Category { get; set; }
        public float BonusMultiplier { get; set; }
        public int MinutesLeft { get; set; }
    }
}
