using System.Collections.Generic;
using UnityEngine;

public partial class FlowControl
{
	public float CycleSeconds;
	public float FlowSpeed;
	public float phaseOffset;
	/// <summary>
	/// Starts as an empty list, so it is never null unless something reassigns it.
	/// </summary>
	public List<Material> flowMaterials = new List<Material>();
}
