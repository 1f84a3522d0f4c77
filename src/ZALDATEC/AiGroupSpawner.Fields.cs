using System.Collections.Generic;
using Twitch;
using UnityEngine;

namespace ZALDATEC
{
	public partial class AiGroupSpawner
	{
		public float _lastSpawnTime;
		public AgentType agentType;
		public bool spawnOnce;
		public float delay;
		public float frequency;
		public List<AiSpawnLocation> spawnLocations = new List<AiSpawnLocation>();
	}
}
