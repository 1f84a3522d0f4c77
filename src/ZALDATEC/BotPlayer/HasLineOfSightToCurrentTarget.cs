/*
 * Scorer that passes when a ray from the bot's gun camera to a point 1.3 units above the
 * attackTarget's position hits nothing on the cover layer mask. A null target fails, and not swaps
 * score and 0.
 */
namespace ZALDATEC.BotPlayer {

    using Apex.AI;
    using Apex.Serialization;
    using UnityEngine;

    public sealed class HasLineOfSightToCurrentTarget : ContextualScorerBase {

        [ApexSerialization(defaultValue = false)]
        public bool not = false;

        public override float Score(IAIContext context) {
            BotPlayerContext c = (BotPlayerContext)context;

            if(c.bot.attackTarget != null) {
                ILivingEntity enemy = c.bot.attackTarget;
                Vector3 oursCamerPos = c.bot.BotPlayer.gunCameraTransform.position;
                // The 1.3 offset aims above the target's position; ScanForEnemies uses the same
                // offset, but this scorer does not lower it for a crouching player.
                Vector3 enemyPos = enemy.position + (Vector3.up * 1.3f);
                Vector3 dir = enemyPos - oursCamerPos;
                // The ray length is limited to the exact distance, so cover behind the target does
                // not block the line of sight.
                float distance = dir.magnitude;
                Ray ray = new Ray(oursCamerPos, dir);
                RaycastHit rayhit;

                // Only colliders in the AiLayers.cover mask can block the ray; anything on other
                // layers, including the target itself, is ignored.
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
