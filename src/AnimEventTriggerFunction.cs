/*
 * Sends a named message to a target object when the animation event fires.
 */
using UnityEngine;

public partial class AnimEventTriggerFunction : AnimEvent
{
	protected override void PerformEventAction()
	{
		this.triggerObject.SendMessage(this.eventName, SendMessageOptions.DontRequireReceiver);
	}
}
