using System;
using UnityEngine;

namespace ZALDATEC
{
	public partial class AgentConfig
	{
		public GameObject prefab;
	}
}
