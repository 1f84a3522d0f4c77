using System;
using UnityEngine;

public partial class DistanceCulling
{
	/// <summary>
	/// Nothing here checks the array's length, so any index into Layer has to stay below
	/// Layer.Length.
	/// </summary>
	public float[] Layer;
}
