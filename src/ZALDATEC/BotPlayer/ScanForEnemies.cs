/*
 * Updates the per-bot threat records for Enemy entries in list_threats_all from what the bot can
 * perceive this frame. Each enemy's aim point and direction are always refreshed. A sighting is
 * recorded only when the enemy is in front of the bot, within MaximumViewDistance + 1, not blocked
 * by the cover layer, and passes the distance-times-facing gate. Separate rules let a recent
 * sighting reveal the enemy's true position for a short clairvoyance window, and let any unblocked
 * enemy within 3 units count as an event. Every entry, enemy or not, is deactivated once both its
 * last sighting and its last event are older than the bot's MemoryTime. The scorers in this
 * namespace then read the isActive, position and time fields.
 */
namespace ZALDATEC.BotPlayer {
    using Apex.AI;
    using UnityEngine;
    using UnityEngine.AI;

    [FriendlyName("Scan for Enemies", "Scans the game world for enemies and stores them in the context")]
    public sealed class ScanForEnemies : ActionBase {

        /// <summary>
        /// These fields are scratch values reused across entries and calls, so Execute is not
        /// reentrant on one instance.
        /// </summary>
        private Vector3 ourPosition;
        private Vector3 entityPos;
        private Vector3 dir;
        private Vector3 dirNormalized;
        private float distance;
        private float fovScore;
        private float distanceScore;
        /// <summary>
        /// The starting value is replaced at the top of every Execute call.
        /// </summary>
        private float maxViewDistance = 100.0f;
        private Ray ray = new Ray();
        private RaycastHit rayhit;
        private ILivingEntity livingEntity;
        private AiGamePlay_ThreatData threatData;

        /// <summary>
        /// Marks a threat inactive when its entity is dead, and drops it as the bot's currentThreat
        /// if it was that threat; a living entity marks the threat active again.
        /// </summary>
        private void CheckIfActive(AiGamePlay_ThreatData threat, ILivingEntity entity, AiBot bot) {
            if(entity.IsDead == true) {
                threat.isActive = false;
                if(bot.currentThreat == threat) {
                    bot.currentThreat = null;
                }
            } else {
                threat.isActive = true;
            }
        }

        public override void Execute(IAIContext context) {
            BotPlayerContext c = (BotPlayerContext)context;

            // Vision is measured from the gun camera, not from the bot's position that the range
            // scorers use.
            this.ourPosition = c.bot.BotPlayer.gunCameraTransform.position;
            this.maxViewDistance = c.bot.MaximumViewDistance + 1.0f;

            for (int i = 0; i < c.list_threats_all.Count; i++) {
                this.threatData = c.list_threats_all[i];

                // Entries without an entity, or of another threat type, skip perception and reach
                // only the memory-expiry check below.
                if(this.threatData.entity != null && this.threatData.threatType == ThreatType.Enemy) {

                    this.livingEntity = this.threatData.entity;
                    float verticalOffset = 0.0f;

                    // This cast assumes every Player-type entity is an AiLocalPlayer.
                    if(this.livingEntity.entityType == EntityType.Player) {
                        AiLocalPlayer aiLocalPlayer = (AiLocalPlayer)livingEntity;
                        LocalPlayer localPlayer = aiLocalPlayer.GetLocalPlayer();

                        if(localPlayer.characterMotor.IsCrouching == true) {
                            // A crouching player is aimed at 0.8 units above its position instead
                            // of 1.3.
                            verticalOffset = -0.5f;
                        }
                    }

                    this.entityPos = livingEntity.position + (Vector3.up * (1.3f + verticalOffset));

                    this.dir = this.entityPos - this.ourPosition;
                    this.distance = this.dir.magnitude;
                    this.dirNormalized = this.dir.normalized;

                    // The actual position and direction hint are written on every pass, even when
                    // the enemy is not seen.
                    this.threatData.position_actual = this.entityPos;
                    this.threatData.direction_Hint = this.dirNormalized;

                    // This is the cosine of the angle between the bot's forward and the direction
                    // to the enemy, clamped at 0, so anything at 90 degrees or more to the side
                    // counts as unseen; a target dead ahead gives 1.
                    this.fovScore = Mathf.Max(0.0f, Vector3.Dot(this.dirNormalized, c.bot.transform.forward));

                    if(this.fovScore > 0.0f) {

                        if(this.distance < this.maxViewDistance) {
                            this.ray.origin = this.ourPosition;
                            this.ray.direction = this.dir;

                            if (Physics.Raycast(this.ray, out this.rayhit, this.distance, (int)AiLayers.cover) == false) {

                                this.distanceScore = Mathf.Max(1.0f, this.maxViewDistance - this.distance);
                                // The value used by the check below is the distance times
                                // fovScore; for example, an enemy 10 units away at 60 degrees
                                // gives 10 * 0.5 = 5 and counts, while one 0.8 units ahead gives
                                // 0.8 and is left to the close-range rule.
                                this.distanceScore = this.distance * fovScore;

                                if (this.distanceScore > 1.0f) {
                                    this.threatData.time_lastSeen = Time.time;
                                    // heading_lastSeen must be computed before position_lastSeen
                                    // is overwritten, because it is the movement since the
                                    // previous sighting.
                                    this.threatData.heading_lastSeen = this.entityPos - this.threatData.position_lastSeen;
                                    this.threatData.position_lastSeen = this.entityPos;
                                    this.threatData.direction_lastSeen = this.dirNormalized;
                                    this.threatData.distance_lastSeen = this.distance;
                                    this.threatData.position_bestGuess = this.entityPos;

                                    // Activity is only reassessed on a sighting, so a dead enemy
                                    // stays flagged active until it is seen or expires.
                                    this.CheckIfActive(this.threatData, this.livingEntity, c.bot);

                                    if(this.threatData.isActive) {
                                       Debug.DrawLine(this.ourPosition, this.entityPos, Color.green, 0.1f); 
                                    } else {
                                       Debug.DrawLine(this.ourPosition, this.entityPos, Color.red, 0.1f); 
                                    }
                                }
                            }
                        }
                    }

                    // An enemy seen in an earlier frame but within ClairvoyanceTime and
                    // ClairvoyanceDistance has its best guess snapped to its true position; for
                    // example, with a ClairvoyanceTime of 2, a sighting at 10.0 keeps this going
                    // until just before 12.0. The frame of a sighting is excluded because
                    // time_lastSeen then equals Time.time.
                    if(this.threatData.time_lastSeen < Time.time && ( this.threatData.time_lastSeen + c.bot.ClairvoyanceTime > Time.time &&  this.distance < c.bot.ClairvoyanceDistance)) {
                        this.threatData.position_bestGuess = this.threatData.position_actual;
                    }

                    // Within 3 units, an unblocked enemy is noticed regardless of facing, and this
                    // is recorded as an event rather than a sighting, so time_lastSeen and heading
                    // are left as they were.
                    if(this.distance < 3.0f) {
                        this.ray.origin = this.ourPosition;
                        this.ray.direction = this.dir;

                        if (Physics.Raycast(this.ray, out this.rayhit, this.distance, (int)AiLayers.cover) == false) {
                            this.threatData.time_lastEvent = Time.time;
                            this.threatData.position_lastSeen = this.entityPos;
                            this.threatData.direction_lastSeen = this.dirNormalized;
                            this.threatData.distance_lastSeen = this.distance;
                            this.threatData.position_bestGuess = this.entityPos;
                            this.CheckIfActive(this.threatData, this.livingEntity, c.bot);
                        }
                    }

                }

                // Expiry needs both times to be stale: with a MemoryTime of 5, a sighting at 10
                // and an event at 12, the threat is still active at 16 and only drops after 17.
                if((this.threatData.time_lastSeen + c.bot.MemoryTime) < Time.time && (this.threatData.time_lastEvent + c.bot.MemoryTime) < Time.time) {
                    this.threatData.isActive = false;
                    if (c.bot.currentThreat == this.threatData) {
                        c.bot.currentThreat = null;
                    }
                }
            }

            // The scratch references are cleared so this action does not keep the last threat or
            // entity alive between runs.
            this.livingEntity = null;
            this.threatData = null;
        }
    }

}
