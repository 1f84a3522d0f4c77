/*
 * Defines a per-threat record for bot AI, tracking the threat's entity, last-seen and best-guess
 * positions, timings and damage totals. It also defines a record that pairs a threat with a
 * direction.
 */
using UnityEngine;
using System;
using Twitch;
using Twitch.DataContracts.GameServer;
using ZALDATEC;

#region AI_DATA

namespace ZALDATEC
{
	#region DATA_CONTAINERS_THREATS

	public class AiGamePlay_ThreatData
	{
		public Boolean		isActive;
		/// <summary>
		/// A value of -1 here and in the distance and time fields marks them as not yet set.
		/// </summary>
		public Int32		gameRoundObjectIndex = -1;
		public ThreatType	threatType;
		public ILivingEntity entity;
		public Single	distance_lastSeen = -1.0F;
		public Single	time_lastEvent = -1.0F;
		public Single	time_lastSeen = -1.0F;
		public Single	damage_total;
		public Single	damage_lastTime;
		public Single	damage_thisLife;
		public Vector3	position_actual;
		public Vector3	position_lastSeen;
		public Vector3	direction_lastSeen;
		public Vector3	heading_lastSeen;
		public Vector3	direction_Hint;
		public Vector3	position_bestGuess;

		/// <summary>
		/// Clear restores the -1 markers, zeros every vector and damage value, nulls the entity and
		/// sets the type to Enemy, so the record can be reused for a new threat.
		/// </summary>
		public void Clear()
		{
			isActive	 		 = false;
			gameRoundObjectIndex = -1;
			threatType	 		 = ThreatType.Enemy;
			entity 		 		 = null;
			position_actual  	 = Vector3.zero;
			position_lastSeen	 = Vector3.zero;
			direction_lastSeen	 = Vector3.zero;
			heading_lastSeen	 = Vector3.zero;
			direction_Hint	 	 = Vector3.zero;
			position_bestGuess	 = Vector3.zero;
			distance_lastSeen 	 = -1.0F;
			time_lastEvent		 = -1.0F;
			time_lastSeen 		 = -1.0F;
			damage_total		 = 0.0F;
			damage_lastTime 	 = 0.0F;
			damage_thisLife		 = 0.0F;
		}
	}

	public class AiGamePlay_DirectionData
	{
		public AiGamePlay_ThreatData  threatData;
		public Vector3 direction;
	}
	#endregion
}
#endregion
