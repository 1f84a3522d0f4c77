using UnityEngine;

namespace ZALDATEC
{
	public static class AiLayers
	{
		public static LayerMask cover;
	}
}
