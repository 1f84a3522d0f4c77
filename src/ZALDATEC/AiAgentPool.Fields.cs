using System.Collections.Generic;
using UnityEngine;

namespace ZALDATEC
{
	public partial class AiAgentPool
	{
		public GameObject _host;
		public GameObject _prefab;
	}
}
