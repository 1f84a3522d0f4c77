/*
 * Decides each run whether the bot follows its path direction or turns to its currentThreat, and
 * writes the answer to UsePathDirection. Path direction is the default. It is dropped when
 * forceFaceTarget is set, or when the threat was seen or caused an event within LookAtMemoryTime.
 * Without a currentThreat, the bot always follows its path.
 */
namespace ZALDATEC.BotPlayer {
    using Apex.AI;
    using Apex.Serialization;
    using UnityEngine;
    using UnityEngine.AI;

    public sealed partial class SetDesiredFacingDirection : ActionBase {

        [ApexSerialization]
        public bool forceFaceTarget = false;

        /// <summary>
        /// These fields hold per-run state that is reset at the start of Execute, so no decision
        /// carries over between runs.
        /// </summary>
        private AiGamePlay_ThreatData currentThreat;
        private bool usingPathDirection;
        private bool approachingLink = false;
        private bool faceLinkDir = false;
        private float distanceToLink = 100.0f;

        public override void Execute(IAIContext context) {
            BotPlayerContext c = (BotPlayerContext)context;
            this.bot = c.bot;
            this.currentThreat = this.bot.currentThreat;
            this.usingPathDirection = true;
            this.approachingLink = false;
            this.faceLinkDir = false;

            // The link flags were just set to false, so in practice only currentThreat decides
            // whether this block runs.
            if(this.currentThreat != null && this.approachingLink == false && this.faceLinkDir == false) {

                if(this.forceFaceTarget == true) {
                    this.usingPathDirection = false;
                } else {
                    // Both branches apply the same timing test, so the distance comparison does
                    // not change the result.
                    if(this.currentThreat.distance_lastSeen <= this.bot.EquippedWeapon_OptimalRange) {
                        // Example: with a LookAtMemoryTime of 3, a sighting at 10 and an event at
                        // 8, the bot faces the threat until Time.time 13 and then returns to its
                        // path direction.
                        if(this.currentThreat.time_lastSeen + this.bot.LookAtMemoryTime > Time.time) {
                            this.usingPathDirection = false;
                        } else if(this.currentThreat.time_lastEvent + this.bot.LookAtMemoryTime > Time.time) {
                            this.usingPathDirection = false;
                        }
                    } else {
                        if(this.currentThreat.time_lastSeen + this.bot.LookAtMemoryTime > Time.time) {
                            this.usingPathDirection = false;
                        } else if(this.currentThreat.time_lastEvent + this.bot.LookAtMemoryTime > Time.time) {
                            this.usingPathDirection = false;
                        }
                    }
                }

            }

            this.bot.UsePathDirection = this.usingPathDirection;
        }
    }

}
