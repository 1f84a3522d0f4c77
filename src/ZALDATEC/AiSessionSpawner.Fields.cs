using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ZALDATEC
{
	public partial class AiSessionSpawner
	{
		public int agentCount;
		public AgentType agentType;
		public int BotDifficulty;
		public static AiSessionSpawner instance;
	}
}
