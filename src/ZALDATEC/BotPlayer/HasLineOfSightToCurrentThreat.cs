/*
 * Scorer that passes when the ray from the gun camera to 1.3 units above the target's position
 * reaches its end without hitting anything on the cover layer mask. The test is the same as the
 * one in HasLineOfSightToCurrentTarget, plus the extra requirement on currentThreat, and not swaps
 * score and 0.
 */
namespace ZALDATEC.BotPlayer {

    using Apex.AI;
    using Apex.Serialization;
    using UnityEngine;

    /// <summary>
    /// Gated on currentThreat and attackTarget; the ray is cast toward attackTarget.
    /// </summary>
    public sealed class HasLineOfSightToCurrentThreat : ContextualScorerBase {

        [ApexSerialization(defaultValue = false)]
        public bool not = false;

        public override float Score(IAIContext context) {
            BotPlayerContext c = (BotPlayerContext)context;

            // currentThreat is only tested for null; its own entity and positions play no part in
            // the raycast.
            if(c.bot.currentThreat != null && c.bot.attackTarget != null) {
                ILivingEntity threat = c.bot.attackTarget;
                Vector3 oursCamerPos = c.bot.BotPlayer.gunCameraTransform.position;
                Vector3 enemyPos = threat.position + (Vector3.up * 1.3f);
                Vector3 dir = enemyPos - oursCamerPos;
                // The ray stops at the target point, so blockers beyond the target are not
                // counted.
                float distance = dir.magnitude;
                Ray ray = new Ray(oursCamerPos, dir);
                RaycastHit rayhit;

                if(Physics.Raycast(ray, out rayhit, distance, (int)AiLayers.cover) == false) {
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
