/*
 * Fills the context's sampledPositions with nearby open points, using the bot's
 * CloseQuarterRayTest, but only after the bot has moved more than 2 units since the last scan.
 * Between scans, the previous samples stay in place. ScanForNavMeshPositions writes into the same
 * sampledPositions list, so whichever action runs last decides its contents.
 */
namespace ZALDATEC.BotPlayer {

    using Apex.AI;
    using Apex.Serialization;
    using UnityEngine;
    using UnityEngine.AI;

    [FriendlyName("Scan for Open Positions Close to us", "Scanning positions and storing them in the context")]
    public sealed partial class ScanForLocalOpenPositions : ActionBase {

        [ApexSerialization]
        [FriendlyName("Sampling Range", "How large a range points are sampled in, in a circle with the entity in the center")]
        public float samplingRange = 12.0f;
        /// <summary>
        /// The position starts at the world origin, so a bot whose first run is within 2 units of
        /// the origin does not scan until it moves away.
        /// </summary>
        private Vector3 lastScanPosition = Vector3.zero;

        public override void Execute(IAIContext context) {
            BotPlayerContext c = (BotPlayerContext)context;
            this.bot = c.bot;
            Vector3 pos = this.bot.position;

            float lastMovement = c.bot.LastTimeWeMoved;

            float dist = (this.lastScanPosition - pos).sqrMagnitude;

            // This compares squared distance with 4, so the threshold is 2 units; for example, a
            // move of (1.5, 0, 1.5) gives 4.5 and triggers a rescan.
            if(dist > 4) {
                c.sampledPositions.Clear();

                AiSceneManager sceneManager = AiSceneManager.Instance;

                this.bot.CloseQuarterRayTest.Scan(pos, sceneManager.rayTestStaticEnvironment, sceneManager.rayTestGround, 4.0f, 2.5f);

                // The scan position is updated only when a scan actually runs, so small moves add
                // up until they pass the 2-unit threshold.
                this.lastScanPosition = pos;

                AiRay aiRay = null;

                for (int i = 0; i < this.bot.CloseQuarterRayTest.rays.Length; i++) {
                    aiRay = this.bot.CloseQuarterRayTest.rays[i];

                    // A ray endpoint is kept only when its ray hit nothing and the ground lies at
                    // most 2.5 units below that endpoint.
                    if(aiRay.didRayHit == false && 2.5f >= aiRay.distanceToGround) {
                        c.sampledPositions.Add(aiRay.endPoint);
                    }
                }
            }
        }
    }

}
