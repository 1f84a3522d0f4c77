/*
 * Fires once without completing, on the first frame isPwning is set, then disables itself.
 */
using UnityEngine;

[AddComponentMenu("U4ia/Tutorial/Trigger/Pwn Player")]
public partial class GameplayTutorialPwnPlayerTrigger : GameplayTutorialTrigger
{
	private void Awake()
	{
		player = GetComponent<Player>();
		isPwning = false;
	}

	private void Update()
	{
		if (isPwning)
		{
			Trigger(false);
			this.enabled = false;
		}
	}
}
