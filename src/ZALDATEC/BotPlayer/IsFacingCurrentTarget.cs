/*
 * Reports whether the bot's equipped weapon points at its current attack target in the horizontal
 * plane. It returns score when it does and 0 otherwise, and not swaps the two.
 */
using Apex;
using Apex.AI;
using Apex.Serialization;
using UnityEngine;
using ZALDATEC;

namespace ZALDATEC.BotPlayer
{
    public sealed class IsFacingCurrentTarget : ContextualScorerBase
    {
        [ApexSerialization(defaultValue = false)]
		public bool not;

        Vector3 enemyPosition;
        Vector3 weaponPosition;
        Vector3 direction;

        Vector2 dirA2d = Vector2.zero;
        Vector2 dirB2d = Vector2.zero;

        public override float Score(IAIContext context)
        {
            BotPlayerContext botContext = (BotPlayerContext)context;
            if (botContext.bot.attackTarget != null && botContext.bot.BotPlayer.EquippedWeapon != null)
            {
                ILivingEntity charController = botContext.bot.attackTarget;
                weaponPosition = botContext.bot.BotPlayer.gunCameraTransform.position;
                enemyPosition = charController.position + Vector3.up * 1.3f;
                direction = enemyPosition - weaponPosition;
                // Both directions are reduced to x and z and normalized, so height difference is
                // ignored: gun camera to target (raised 1.3 units), and the weapon's forward
                // vector. A dot product above 0.98 means they are within about 11.5 degrees. A
                // missing target or weapon counts as not facing.
                dirA2d.Set(direction.x, direction.z);
                dirA2d.Normalize();
                direction = botContext.bot.BotPlayer.EquippedWeapon.WeaponGO.transform.forward;
                dirB2d.Set(direction.x, direction.z);
                dirB2d.Normalize();
                if (Vector3.Dot(dirA2d, dirB2d) > 0.98f)
                {
                    return not ? 0f : this.score;
                }
            }
            return not ? this.score : 0f;
        }

		public IsFacingCurrentTarget()
		{
			
		}
    }
}
