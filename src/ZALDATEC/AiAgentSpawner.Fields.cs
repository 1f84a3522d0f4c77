using System.Collections;
using UnityEngine;

namespace ZALDATEC
{
	public partial class AiAgentSpawner
	{
		public float _lastSpawnTime;
		public AgentType agentType;
		public bool spawnOnce;
		public bool weAreReady;
		public float delay;
		public float frequency;
	}
}
