using Twitch;
using UnityEngine;

namespace ZALDATEC
{
	public partial class AiGroupSpawner
	{
		public float _lastSpawnTime;
		public AgentType agentType;
		public bool spawnOnce;
	}
}
