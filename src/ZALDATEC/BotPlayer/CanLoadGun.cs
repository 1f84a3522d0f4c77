/*
 * Scorer that passes when the bot is not already reloading and its equipped weapon's WeaponScript
 * reports CanReload; every other case falls through to the failing result, and not swaps score and
 * 0.
 */
namespace ZALDATEC.BotPlayer {

    using Apex.AI;
    using Apex.Serialization;

    public sealed class CanLoadGun : ContextualScorerBase {

        [ApexSerialization(defaultValue = false)]
        public bool not = false;
        /// <summary>
        /// Holds the last CanReload answer between calls, and is refreshed only while the bot is
        /// not reloading.
        /// </summary>
        private bool canReload;

        public override float Score(IAIContext context) {
            BotPlayerContext c = (BotPlayerContext)context;

            // While a reload is in progress, CanReload is not asked and the check counts as
            // failed.
            if(c.bot.WeAreReloadingOurWeapon == false) {
                this.canReload = c.bot.BotPlayer.EquippedWeapon.WeaponScript.CanReload();

                if(canReload == true) {
                    if(this.not == true) {
                        return 0.0f;
                    }

                    return this.score;
                }
            }

            if (this.not == true) {
                return this.score;
            }

            return 0.0f;
        }

    }

}
