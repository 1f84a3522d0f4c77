/*
 * Runs a subclass action once per loop of a named animation, when playback passes a set frame,
 * unless the clip's blend weight is below a threshold.
 */
using UnityEngine;

public partial class AnimEvent : MonoBehaviour
{
	private void Update()
	{
		AnimationState animationState = base.GetComponentInChildren<Animation>()[this.animationName];
		float loopPosition = animationState.normalizedTime - Mathf.Floor(animationState.normalizedTime);
		// A drop in loop position means the clip wrapped around. An event missed in the last loop
		// fires now, and the flag is then reset.
		if (loopPosition < this.timeAtLastUpdate)
		{
			if (!this.isEventAlreadyFired && animationState.weight >= this.ignoreBelowWeight)
			{
				this.PerformEventAction();
			}
			this.isEventAlreadyFired = false;
		}
		// Frames are counted at 30 per second. For example, frame 15 on a 2-second clip gives 0.5
		// / 2 = 0.25.
		float eventPosition = this.frame / 30f / animationState.length;
		if (loopPosition >= eventPosition && !this.isEventAlreadyFired)
		{
			if (animationState.weight >= this.ignoreBelowWeight)
			{
				this.PerformEventAction();
			}
			this.isEventAlreadyFired = true;
		}
		this.timeAtLastUpdate = loopPosition;
	}

	protected virtual void PerformEventAction()
	{
	}
}
