// Stand-in for Apex's vector helpers (Apex.Utilities): OnlyXZ drops the height of a vector.
using UnityEngine;

namespace Apex.Utilities
{
	public static class VectorExtensions
	{
		public static Vector3 OnlyXZ(this Vector3 v) { return new Vector3(v.x, 0f, v.z); }
	}
}
