// Stand-in for MadGoat SSAA: keeps the supersampling mode the game sets; nothing is rendered.
using UnityEngine;

namespace MadGoat_SSAA
{
	public enum SSAAMode { SSAA_OFF, SSAA_X2, SSAA_X4 }

	public class MadGoatSSAA : MonoBehaviour
	{
		public SSAAMode ssaaMode = SSAAMode.SSAA_OFF;

		public void SetAsSSAA(SSAAMode mode) { ssaaMode = mode; }
	}
}
