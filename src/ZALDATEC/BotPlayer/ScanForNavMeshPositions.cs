/*
 * Fills the context's sampledPositions on every run with points on the NavMesh in a square grid
 * around the bot. The grid is samplingRange wide with samplingDensity spacing. Each grid point is
 * projected onto the bot's agent area mask within a 1.5-unit radius, and the found NavMesh
 * positions are stored. Anything left in the list from ScanForLocalOpenPositions is cleared first.
 */
namespace ZALDATEC.BotPlayer {
    using Apex.AI;
    using Apex.Serialization;
    using UnityEngine;
    using UnityEngine.AI;

    [FriendlyName("Scan for Open NavMesh Positions", "Scanning positions and storing them in the context")]
    public sealed class ScanForNavMeshPositions : ActionBase {

        [ApexSerialization]
        [FriendlyName("Sampling Range", "How large a range points are sampled in, in a square with the entity in the center")]
        public float samplingRange = 12.0f;
        [ApexSerialization]
        [FriendlyName("Sampling Density", "How much distance there is between individual point samples")]
        public float samplingDensity = 0.5f;

        public override void Execute(IAIContext context) {
            BotPlayerContext c = (BotPlayerContext)context;
            AiBot bot = c.bot;

            c.sampledPositions.Clear();

            float halfRange = this.samplingRange * 0.5f;
            Vector3 ourPos = bot.position;
            NavMeshHit hit = new NavMeshHit();
            Vector3 start = Vector3.zero;
            float distance = 1.5f;

            // The upper bound is exclusive, so the defaults of 12 and 0.5 give offsets from -6 up
            // to 5.5, which is 24 steps per axis and 576 samples.
            for (float x = -halfRange; x < halfRange; x += this.samplingDensity) {
                for (float z = -halfRange; z < halfRange; z += this.samplingDensity) {
                    // Samples are taken at the bot's height with a 1.5-unit search radius, so NavMesh
                    // surfaces far from that height are not found.
                    start = new Vector3(ourPos.x + x, ourPos.y, ourPos.z + z);

                    if(NavMesh.SamplePosition(start, out hit, distance, bot.NavMeshAgent.areaMask)) {
                        // Two nearby grid points can project onto the same NavMesh position, so
                        // the list may contain duplicates.
                        c.sampledPositions.Add(hit.position);
                    }
                }
            }

            Debug.Log("c.sampledPositions.count: " + c.sampledPositions.Count);
        }
    }

}
