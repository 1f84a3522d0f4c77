/*
 * Once its step enables it, completes on the frame KeyId is first pressed.
 */
using UnityEngine;

[AddComponentMenu("U4ia/Tutorial/Trigger/Key")]
public partial class GameplayTutorialKeyTrigger : GameplayTutorialTrigger
{
	void Start()
	{
		// Disabled by default.
		enabled = false;
	}

	void Update()
	{
		if (InputManager.GetButtonDown(this.KeyId))
		{
			Trigger(true);
		}
	}
}
