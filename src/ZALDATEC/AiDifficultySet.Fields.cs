using System.Collections.Generic;
using UnityEngine;

namespace ZALDATEC
{
	public partial class AiDifficultySet
	{
		public static AiDifficultySet instance;
	}
}
