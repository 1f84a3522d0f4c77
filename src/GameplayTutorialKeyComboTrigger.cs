/*
 * Once its step enables it, completes on the first frame that every key in KeyIds is held at the
 * same time.
 */
using UnityEngine;

[AddComponentMenu("U4ia/Tutorial/Trigger/Key Combo")]
public partial class GameplayTutorialKeyComboTrigger : GameplayTutorialTrigger
{
	void Start()
	{
		// Disabled by default.
		enabled = false;
	}

	void Update()
	{
		foreach (KeyId id in KeyIds)
		{
			if (!InputManager.GetButton(id))
				return;
		}

		Trigger();
	}
}
