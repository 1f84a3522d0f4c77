/*
 * Completes the step's trigger whenever any collider enters this object's trigger volume.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
[AddComponentMenu("U4ia/Tutorial/Trigger/Collider")]
public class GameplayTutorialColliderTrigger : GameplayTutorialTrigger
{
	void OnTriggerEnter()
	{
		Trigger(true);
	}
}
