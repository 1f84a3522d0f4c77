using UnityEngine;

public partial class FlowControl
{
	public float CycleSeconds;
	public float FlowSpeed;
	public float phaseOffset;
}
