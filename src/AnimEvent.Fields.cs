using UnityEngine;

public partial class AnimEvent
{
	public float frame;
	public float ignoreBelowWeight;
	public bool isEventAlreadyFired;
	public float timeAtLastUpdate;
	public string animationName;
}
