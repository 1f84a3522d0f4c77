/*
 * Scores candidates for the bot's Apex utility AI. Each class turns one input into a number built
 * from the serialized score field: a threat, an item or location, a world position, or (for the
 * contextual scorers) the bot's own state. Every Score call casts the context to BotPlayerContext
 * and reads the bot, its attack target and the shared threat and item lists from it. Most results
 * are the full score, zero, or score minus a distance or elapsed time, floored at zero. Where a
 * serialized not flag exists, it swaps the two outcomes. Several classes keep per-call scratch
 * values in instance fields, and each call overwrites them before reading them.
 */
using Apex;
using Apex.AI;
using Apex.Serialization;
using Apex.Utilities;
using UnityEngine;
using UnityEngine.AI;

namespace ZALDATEC.BotPlayer
{
	public abstract class CustomScorer<T>: OptionScorerBase<T>
	{
		/// <summary>
		/// Derived scorers return this value when their condition holds, or subtract a distance in
		/// units or a time in seconds from it.
		/// </summary>
		[ApexSerialization]
		[FriendlyName("Score", "How much this scorer can score at maximum")]
		public float score;
	}



	public sealed class EnemyProximityToSelf: CustomScorer<AiGamePlay_ThreatData>
	{
		private float distance;
		[ApexSerialization(defaultValue = 1f)]
		public float multiplier = 1f;

		/// <summary>
		/// Linear falloff with distance from the bot. With score 20, multiplier 2 and an enemy 5
		/// units away, the result is (20 - 5) * 2 = 30; from score units away onward it is 0.
		/// </summary>
		public override float Score(IAIContext context, AiGamePlay_ThreatData threat)
		{
			BotPlayerContext botContext = (BotPlayerContext)context;

			// A threat without an entity gets a distance of 10000, so any score below that yields
			// 0.
			if(threat.entity != null) 
				distance = (threat.entity.position - botContext.bot.position).magnitude;
			else 
				distance = 10000f;
            
			var score = Mathf.Max(0f, this.score - distance) * this.multiplier;
			return score;
		}
	}
	public sealed class IsAliveScorer : CustomScorer<ILivingEntity>
	{

		public override float Score(IAIContext context, ILivingEntity entity)
		{  
			// All or nothing: the full score for positive health, and 0 at zero or below.
			if (entity.currentHealth>0)
			{
			 	return score;
			}
			
			return 0;
		}
	}
	public sealed class IsCurrentTargetScorer : CustomScorer<AiGamePlay_ThreatData>
	{
		public override float Score(IAIContext context, AiGamePlay_ThreatData threat)
		{  
			if(threat.entity != null)
			{
				BotPlayerContext botContext = (BotPlayerContext)context;
				// Gives the full score only when this threat's entity is the bot's current attack
				// target; a null entity or a different target gives 0.
				if(botContext.bot.attackTarget == threat.entity)
					return this.score;
			}
			return 0;
		}
	}
	public sealed class IsThreatAliveScorer : CustomScorer<AiGamePlay_ThreatData>
	{
		public override float Score(IAIContext context, AiGamePlay_ThreatData threat)
		{  
			if(threat.entity != null)
			{
				if(threat.entity.currentHealth > 0)
					return this.score;
			}
			return 0;
		}
	}
	public sealed class IsThreatEnemyScorer : CustomScorer<AiGamePlay_ThreatData>
	{
		public override float Score(IAIContext context, AiGamePlay_ThreatData threat)
		{  
			if(threat.threatType == ThreatType.Enemy)
			{
				return this.score;
			}
			return 0;
		}
	}
	public sealed class ThreatDamageSinceLastEvalScorer: CustomScorer<AiGamePlay_ThreatData>
	{
		private float damageScore;
		private float damage;

		public override float Score(IAIContext context, AiGamePlay_ThreatData threat)
		{
			// Returns the damage recorded against the threat this life, clamped to 0..score, so
			// score works as a cap. For example, damage 35 with score 20 gives 20.
			damage = Mathf.Clamp(threat.damage_thisLife, 0f, this.score);

			return damage;
		}
	}
	
	public sealed class ThreatTimeSinceLastEventScorer: CustomScorer<AiGamePlay_ThreatData>
	{
		private float timeScore;
		private float timeDiff;

		public override float Score(IAIContext context, AiGamePlay_ThreatData threat)
		{
			// A negative timestamp is read as "no event yet" and mapped to 100000 seconds, which
			// drives the result to 0. Otherwise the score decays one point per second: score 10
			// with an event 3 s ago gives 7.
			if(threat.time_lastEvent >= 0f)
			{
				timeDiff = Time.time - threat.time_lastEvent;
			
			}
			else
			{
				timeDiff = 100000f;
			}
			timeScore = Mathf.Max(0f, this.score - timeDiff);
			return timeScore;
		}
	}
	public sealed class ThreatTimeSinceLastSeenScorer: CustomScorer<AiGamePlay_ThreatData>
	{
		private float timeScore;
		private float timeDiff;

		public override float Score(IAIContext context, AiGamePlay_ThreatData threat)
		{
			// Same decay as the event scorer, but based on when the threat was last seen; a
			// negative time means it was never seen.
			if(threat.time_lastSeen >= 0f)
			{
				timeDiff = Time.time - threat.time_lastSeen;
			
			}
			else
			{
				timeDiff = 100000f;
			}
			timeScore = Mathf.Max(0f, this.score - timeDiff);
			return timeScore;
		}
	}
	public sealed class CanGetPathToItem: CustomScorer<IItem>
	{
		/// <summary>
		/// One path object is kept per scorer and passed to AiUtility.CanGetPath on every call, so
		/// no new path is allocated per evaluation.
		/// </summary>
		NavMeshPath path = new NavMeshPath();
		private float pathScore;
		public override float Score(IAIContext context, IItem location)
		{
			BotPlayerContext botContext = (BotPlayerContext)context;
			AiBot bot = botContext.bot;
            // The path is tested from the bot to the item with the bot's own NavMeshAgent area
            // mask, so only areas that agent may use count.
            bool canGetPath = AiUtility.CanGetPath(path, bot.position, location.position, bot.NavMeshAgent.areaMask);
            if (canGetPath)
			{
				pathScore = score;
			}
			else
			{
				pathScore = 0;
				Debug.Log("============================ canGetPath == false");
			}
			return pathScore;
		}
	}
	public sealed class IsItemActive:CustomScorer<IItem>
	{
		public override float Score(IAIContext context, IItem item)
		{
			if(item.isActive)
				return score;
			return 0;
		}
	}
	public sealed class ItemOverRangeToAnyEnemy: CustomScorer<IItem>
	{
		private AiGamePlay_ThreatData threatData;
		private Vector3 position;
		private Vector3 dirPlayerToEnemy;
		private Vector3 dirPositionToEnemy;
		private float sqrDesiredRange;

		[ApexSerialization(defaultValue = 14f)]
		public float desiredRange = 14f;

		public override float Score(IAIContext context, IItem item)
		{
			BotPlayerContext botContext = (BotPlayerContext)context;
			AiBot bot = botContext.bot;

			position = item.position;
			// Squared once so the loop can compare squared lengths without a square root.
			sqrDesiredRange = desiredRange * desiredRange;
			// An item keeps its score only if every active enemy passes both checks; the first
			// enemy that fails returns 0. With no active enemies, the item gets the full score.
			for(int i = 0; i < botContext.list_threats_all.Count; i++)
			{
				threatData = botContext.list_threats_all[i];
				if(threatData.isActive)
				if(threatData.entity != null)
				if(threatData.threatType == ThreatType.Enemy)
				{
					dirPlayerToEnemy = (threatData.entity.position - bot.position).OnlyXZ();
					dirPositionToEnemy = (threatData.entity.position - position).OnlyXZ();
					// A negative dot product (after OnlyXZ) means the item lies past the enemy as
					// seen from the bot. The second test rejects items within desiredRange of the
					// enemy; for example, 14 units becomes a squared limit of 196.
					if(Vector3.Dot(dirPlayerToEnemy,dirPositionToEnemy) < 0f || dirPositionToEnemy.sqrMagnitude < sqrDesiredRange)
					{
						return 0f;
					}
				}
			}
			
			return score;
		}
	}
	public sealed class ItemProximityToNearestEnemy: CustomScorer<IItem>
	{
		private AiGamePlay_ThreatData threatData;
		private Vector3 position;
		private float distance;

		[ApexSerialization(defaultValue = 500f)]
		public float desiredRange = 500f;

		private Vector3 nearest = Vector3.zero;
		private float shortest = float.MaxValue;

		public override float Score(IAIContext context, IItem item)
		{
			BotPlayerContext botContext = (BotPlayerContext)context;

			position = item.position;
			// nearest and shortest are fields that persist between calls, so they are reset here.
			// Without the reset, a closer enemy from an earlier evaluation would win.
			nearest = Vector3.zero;
			shortest = float.MaxValue;
			for(int i = 0; i < botContext.list_threats_all.Count; i++)
			{
				threatData = botContext.list_threats_all[i];
				if(threatData.isActive)
				if(threatData.entity != null)
				if(threatData.threatType == ThreatType.Enemy)
				{
					distance = (position - threatData.entity.position).sqrMagnitude;
					if(distance < shortest)
					{
						shortest = distance;
						nearest = threatData.entity.position;
							
					}
				}
			}
			// A nearest position still at the origin is taken to mean no active enemy was found,
			// and the item scores 0.
			if(nearest.sqrMagnitude == 0)
				return 0f;

			float diff = (position - nearest).magnitude;
			// Peaks when the item sits exactly desiredRange from the nearest enemy and loses one
			// point per unit off that distance in either direction. For example, score 100, range
			// 500 and distance 450 give 100 - 50 = 50.
			return Mathf.Max(0f, score - Mathf.Abs(desiredRange - diff));
		}
	}
	public sealed class ItemsProximityToSelf: CustomScorer<IItem>
	{
		[ApexSerialization(defaultValue = 1f)]
		public float multiplier = 1f;

		public override float Score(IAIContext context, IItem item)
		{
				BotPlayerContext botContext = (BotPlayerContext)context;

			var distance = (item.position - botContext.bot.position).magnitude;
			// Closer items score higher. Score 30, distance 10 and multiplier 1 give 20; items
			// score units or farther away give 0.
			return Mathf.Max(0, (score - distance) * multiplier);
		}
	}
	public sealed class LocationDistanceFromSelf: CustomScorer<IItem>
	{
		[ApexSerialization(defaultValue = 1f)]
		public float factor = 1f;
		public override float Score(IAIContext context, IItem location)
		{
			BotPlayerContext botContext = (BotPlayerContext)context;
			AiBot bot = botContext.bot;

            // distanceAddition is added before clamping to 0..30. Then a random integer from 0 to
            // 4 is added (the int overload of Random.Range excludes 5), which varies the result
            // between evaluations.
            float distanceFloat = (location.position - bot.position).magnitude + location.distanceAddition;
			distanceFloat = Mathf.Clamp(distanceFloat, 0f,30f);
            distanceFloat += Random.Range(0, 5);
			// Farther locations score higher, but only slightly. Distance 12 plus a roll of 3
			// gives 15 * 0.001 = 0.015; times score 100 and factor 1 that is 1.5. The ceiling is
			// 34 * 0.001 * score * factor.
			float distanceScore = distanceFloat * 0.001f;
            distanceScore = Mathf.Max(0, score * distanceScore * factor);
			return distanceScore;
		}
	}
	public sealed class LocationVisitCount: CustomScorer<IItem>
	{
		[ApexSerialization(defaultValue = 1f)]
		public float factor = 1f;
		public override float Score(IAIContext context, IItem location)
		{
			BotPlayerContext botContext = (BotPlayerContext)context;
			AiBot bot = botContext.bot;

			// items_location and location_visits are used as parallel lists: the location's index
			// in the first selects its visit count in the second.
			int index = botContext.items_location.IndexOf(location);
			int visits = botContext.location_visits[index];

			// The bot's previous location target counts as visited 100 times; with factor 1 this
			// drives its score to 0, so it loses to other locations.
			if(botContext.bot.previouslocationTarget != null && location == botContext.bot.previouslocationTarget)
			{
				visits = 100;
			}

			// Each visit subtracts factor percent. Score 10, 20 visits and factor 1 give 10 * 0.01
			// * 80 = 8; once visits * factor reaches 100, the result floors at 0.
			float diff = (100f - (visits * factor));

			float diffScore = 0.01f * diff;

			diffScore = Mathf.Max(0f, score * diffScore);
			
			return diffScore;
		
		}
	}
	
	public sealed class LineOfSightToAnyEnemy: CustomScorer<Vector3>
	{
		[ApexSerialization(defaultValue = false)]
		public bool not;
		private AiGamePlay_ThreatData threatData;
		private ILivingEntity enemy;
		private Vector3 dir;
		private float range;
		private Ray ray = new Ray();

		public override float Score(IAIContext context, Vector3 position)
		{
			BotPlayerContext botContext = (BotPlayerContext)context;
			
			for(int i = 0; i < botContext.list_threats_all.Count; i++)
			{
				threatData = botContext.list_threats_all[i];
				if(threatData.isActive)
				if(threatData.entity != null)
				if(threatData.threatType == ThreatType.Enemy)
				{
                    enemy = threatData.entity;
                    dir = enemy.position - position;
                    range = dir.magnitude;
                    ray.origin = position + Vector3.up;
                    ray.direction = dir;
                    // The ray starts one unit above the candidate position and runs the full
                    // distance toward the enemy; any hit on the cover layer counts as blocked. The
                    // first enemy with a clear line returns at once, so the test means "any enemy
                    // visible", inverted by not.
                    bool visibel = !Physics.Raycast(ray, range, (int)AiLayers.cover);
					if(visibel)
					{
					return not? 0f: score;
						
					}
				}
			}
			// Reached when no enemy is visible, including when there are no active enemies.
			return not? score: 0f;
		}
	}
	public sealed class LineOfSightToClosestEnemy: CustomScorer<Vector3>
	{
        [ApexSerialization(defaultValue = false)]
        public bool not;
		private AiGamePlay_ThreatData threatData;
		private float distance;
		private Vector3 dir;
		private float range;

		private Vector3 nearest = Vector3.zero;
		private float shortest = float.MaxValue;
		private Ray ray = new Ray();


		public override float Score(IAIContext context, Vector3 position)
		{
			BotPlayerContext botContext = (BotPlayerContext)context;
			AiBot bot = botContext.bot;

			// The candidate position is raised one unit here, and that raised value is used for
			// both the ray origin and its direction.
			position += Vector3.up;
			nearest = Vector3.zero;
			shortest = float.MaxValue;
			for(int i = 0; i < botContext.list_threats_all.Count; i++)
			{
				threatData = botContext.list_threats_all[i];
				if(threatData.isActive)
				if(threatData.entity != null)
				if(threatData.threatType == ThreatType.Enemy)
				{
					// The closest enemy is chosen by distance from the bot, not from the candidate
					// position. The test is therefore whether this position can see the enemy
					// nearest the bot.
					distance = (bot.position - threatData.entity.position).sqrMagnitude;
					if(distance < shortest)
					{
						shortest = distance;
						nearest = threatData.entity.position;
							
					}
				}
			}


			// If shortest is still float.MaxValue, no active enemy was found, and that counts as
			// no line of sight.
			if(shortest == float.MaxValue)
				return not? score: 0f;

			dir = nearest - position;
			range = dir.magnitude;
            ray.origin = position;
			ray.direction = dir;
			bool visibel = !Physics.Raycast(ray, range, (int)AiLayers.cover);
				if(visibel)
				{
					return not? 0f: score;
					
				}
			return not? score: 0f;
		}
	}
	public sealed class LineOfSightToCurrentEnemy: CustomScorer<Vector3>
	{
		private Vector3 enemyPosition;
        Vector3 dir;
		
		public override float Score(IAIContext context, Vector3 position)
		{   
            BotPlayerContext botContext = (BotPlayerContext)context;
            if (botContext.bot.attackTarget != null)
			{
				ILivingEntity charController = botContext.bot.attackTarget;
				// The ray aims 1.3 units above the target's position and starts at the candidate
				// position itself. Cover-layer hits along the way block the view, and no attack
				// target yields 0.
				enemyPosition = charController.position + Vector3.up * 1.3f;
				dir = enemyPosition - position;
                float range = dir.magnitude;
				Ray ray = new Ray(position, dir);
                bool visible = !Physics.Raycast(ray, range, (int)AiLayers.cover);
				if(visible)
				{
					return this.score;
					
				}
			}
			
			return 0;
		}
	}
	public sealed class OverRangeToAnyEnemySpawner: CustomScorer<Vector3>
	{
		[ApexSerialization(defaultValue = 14f)]
		public float desiredRange = 14f;

		public override float Score(IAIContext context, Vector3 position)
		{

			// Spawn points come from the AiSceneManager singleton, not from the context.
			var spawns = AiSceneManager.Instance.SpawnPoints;
			
			// With no spawn points, the position scores 0 rather than passing.
			if(spawns == null || spawns.Length == 0)
				return 0f;
			
			for(int i = 0; i < spawns.Length; i++)
			{
				float distance = (position - spawns[i]).sqrMagnitude;
				// Any spawn point closer than desiredRange rejects the position; the comparison is
				// squared, so 14 becomes 196.
				if(distance < desiredRange * desiredRange)
				{
					return 0f;
					
				}
			}
			return score;
		}
	}
	public sealed class OverRangeToClosestEnemy:CustomScorer<Vector3>
	{
		private AiGamePlay_ThreatData threatData;
		private float distance;

		[ApexSerialization(defaultValue = 14f)]
		public float desiredRange = 14f;
		private float range;

		private Vector3 nearest = Vector3.zero;
		private float shortest = float.MaxValue;

		public override float Score(IAIContext context, Vector3 position)
		{
			BotPlayerContext botContext = (BotPlayerContext)context;
			AiBot bot = botContext.bot;

			nearest = Vector3.zero;
			shortest = float.MaxValue;
			for(int i = 0; i < botContext.list_threats_all.Count; i++)
			{
				threatData = botContext.list_threats_all[i];
				if(threatData.isActive)
				if(threatData.entity != null)
				if(threatData.threatType == ThreatType.Enemy)
				{
					// As in LineOfSightToClosestEnemy, the reference enemy is the one nearest the
					// bot. The candidate passes only if it lies strictly farther than desiredRange
					// from that enemy.
					distance = (bot.position - threatData.entity.position).sqrMagnitude;
					if(distance < shortest)
					{
						shortest = distance;
						nearest = threatData.entity.position;
							
					}
				}
			}
			range = (position - nearest).magnitude;
			 
			if(range > desiredRange)
				return score;
			return 0f;


		}
	}
	public sealed class PositionDistanceFromSelf:CustomScorer<Vector3>
	{
		[ApexSerialization(defaultValue = 1f)]
		public float factor = 1f;
		public override float Score(IAIContext context, Vector3 position)
		{	
			BotPlayerContext botContext = (BotPlayerContext)context;
			AiBot bot = botContext.bot;
			
			float distanceFloat = (position - bot.position).magnitude;
			// Clamping to 1000 and multiplying by 0.001 maps distance to a 0..1 fraction, so
			// farther positions score more. For example, 250 units gives 0.25 * score * factor.
			distanceFloat = Mathf.Clamp(distanceFloat, 0f,1000f);
			float distanceScore = distanceFloat * 0.001f;
			return Mathf.Max(0f, score * distanceScore * factor);
		}
	}
	public sealed class PositionProximityToSelf : CustomScorer<Vector3>
	{
		[ApexSerialization(defaultValue = 0.01f)]
		public float factor = 0.01f;
		public override float Score(IAIContext context, Vector3 position)
		{
			BotPlayerContext botContext = (BotPlayerContext)context;
			AiBot bot = botContext.bot;
			
			var distance = (position - bot.position).magnitude;
			// Nearer positions score more, scaled down by factor. Score 50, distance 20 and factor
			// 0.01 give 0.3.
			return Mathf.Max(0, (score - distance) * factor);
		}
	}
	public sealed class ProximityToClosestPowerUp: CustomScorer<Vector3>
	{
		[ApexSerialization(defaultValue = 1f)]
		public float multiplier = 1f;
		public override float Score(IAIContext context, Vector3 position)
		{
			BotPlayerContext botContext = (BotPlayerContext)context;
			
			var list = botContext.items;
			var count = list.Count;
			// An empty item list returns 0 before the nearest-item search.
			if(count == 0)
				return 0f;
			var nearest = Vector3.zero;
			var shortest = float.MaxValue;
			for(int i=0; i<count; i++)
			{
				var item = list[i];
				var posDist = (position - item.position).sqrMagnitude;
				if(posDist < shortest)
				{
					shortest = posDist;
					nearest = item.position;
				}
			}

			var distance = (position - nearest).magnitude;

			// Falls off linearly from the item nearest the candidate position. Score 20, nearest
			// item 5 away and multiplier 1 give 15.
			return Mathf.Max(0, (score - distance) * multiplier);
		}
	}
	public sealed class ProximityToNearestEnemy: CustomScorer<Vector3>
	{
		private AiGamePlay_ThreatData threatData;
		private float distance;

		[ApexSerialization(defaultValue = 14f)]
		public float desiredRange = 14f;

		private Vector3 nearest = Vector3.zero;
		private float shortest = float.MaxValue;

		public override float Score(IAIContext context, Vector3 position)
		{
			BotPlayerContext botContext = (BotPlayerContext)context;
			nearest = Vector3.zero;
			shortest = float.MaxValue;
			for(int i = 0; i < botContext.list_threats_all.Count; i++)
			{
				threatData = botContext.list_threats_all[i];
				if(threatData.isActive)
				if(threatData.entity != null)
				if(threatData.threatType == ThreatType.Enemy)
				{
					distance = (position - threatData.entity.position).sqrMagnitude;
					if(distance < shortest)
					{
						shortest = distance;
						nearest = threatData.entity.position;
							
					}
				}
			}
			if(nearest.sqrMagnitude == 0)
				return 0f;

			float diff = (position - nearest).magnitude;
			// Same falloff as ItemProximityToNearestEnemy, but for a world position and with a
			// default desiredRange of 14. At 10 units from the nearest enemy with score 10, the
			// result is 10 - 4 = 6.
			return Mathf.Max(0f, score - Mathf.Abs(desiredRange - diff));
		}
	}
	
	public sealed class WeAreLoadingOurGun: ContextualScorerBase
	{
		[ApexSerialization(defaultValue = false)]
		public bool not;

		public override float Score(IAIContext context)
		{
			BotPlayerContext botContext = (BotPlayerContext)context;

			if (botContext.bot.WeAreReloadingOurWeapon)
			{
				return this.not? 0f : this.score;
			}
			return this.not? this.score : 0f;
		}
	}
	public sealed class WeAreToCloseToCurrentTarget: ContextualScorerBase
	{
		[ApexSerialization(defaultValue = false)]
		public bool not;
		private Vector3 direction;
		private float sqrMagnitude;
		private float minimumRange;
		public override float Score(IAIContext context)
		{
			BotPlayerContext botContext = (BotPlayerContext)context;
			// The equipped weapon's minimum range is read before the target check. A target at or
			// inside that range (compared squared) counts as too close; having no target counts as
			// not too close.
			minimumRange = botContext.bot.EquippedWeapon_MinimumRange;
			if (botContext.bot.attackTarget != null)
			{
				ILivingEntity charController = botContext.bot.attackTarget;
				direction = charController.position - botContext.bot.position;
				sqrMagnitude = direction.sqrMagnitude;
				if (sqrMagnitude <= minimumRange*minimumRange)
				{
					return this.not? 0f : this.score;
					
				}
			}
			
			return this.not? this.score : 0f;
		}
	}
}
