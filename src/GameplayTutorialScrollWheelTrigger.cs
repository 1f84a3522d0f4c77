/*
 * Once its step enables it, completes on any frame the scroll wheel moves.
 */
using UnityEngine;

[AddComponentMenu("U4ia/Tutorial/Trigger/Scroll Wheel")]
public class GameplayTutorialScrollWheelTrigger : GameplayTutorialTrigger
{
	void Start()
	{
		// Disabled by default.
		enabled = false;
	}

	void Update()
	{
		if (InputManager.ScrollWheelDelta != 0f)
			Trigger(true);
	}
}
