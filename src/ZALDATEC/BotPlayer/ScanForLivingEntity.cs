/*
 * Declares an Apex AI action whose Execute body performs no work.
 */
namespace ZALDATEC.BotPlayer {
    using Apex.AI;
    using UnityEngine;
    using UnityEngine.AI;

    [FriendlyName("Scan for Living Entities", "Scans the game world for enemies and stores them in the context")]
    public sealed class ScanForLivingEntity : ActionBase {

        public override void Execute(IAIContext context) {

        }
    }

}
