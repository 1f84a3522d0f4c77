using UnityEngine;

namespace ZALDATEC
{
	public partial class AiAgentManager
	{
		public AiAgentPool[] _pools;
		public static AiAgentManager instance;
	}
}
