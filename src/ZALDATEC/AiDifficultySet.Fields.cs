using System.Collections.Generic;
using UnityEngine;

namespace ZALDATEC
{
	public partial class AiDifficultySet
	{
		public static AiDifficultySet instance;
		public List<GameObject> easyBots = new List<GameObject>();
		public List<GameObject> mediumBots = new List<GameObject>();
		public List<GameObject> hardBots = new List<GameObject>();
	}
}
