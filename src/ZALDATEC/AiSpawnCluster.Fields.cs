using System.Collections.Generic;
using UnityEngine;

namespace ZALDATEC
{
	public partial class AiSpawnCluster
	{
		public List<Transform> spawnPoints = new List<Transform>();
	}
}
