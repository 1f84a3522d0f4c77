using UnityEngine;

namespace ZALDATEC
{
	public partial class AiAgentManager
	{
		public AiAgentPool[] _pools;
		public static AiAgentManager instance;
		private int nextAgentId;
		public int agentPlayerID_startAt;
		public string[] agentNames;
		public AgentConfig[] _entityConfigs;
	}
}
