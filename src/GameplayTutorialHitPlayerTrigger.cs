/*
 * Player-attached trigger that fires on each frame the player's health drops, and counts as
 * completed once health is at or below CompletedAtHealth.
 */
using UnityEngine;

[AddComponentMenu("U4ia/Tutorial/Trigger/Hit Player")]
public partial class GameplayTutorialHitPlayerTrigger : GameplayTutorialTrigger
{
	public GameplayTutorialHitPlayerTrigger()
	{
		lastHealth = 100;
	}

	private void Awake()
	{
		player = GetComponent<Player>();
		lastHealth = player.Health;
	}

	private void Update()
	{
		// See if the player has been hit since last frame.
		if (lastHealth > player.Health)
		{
			bool trigger = (player.Health <= CompletedAtHealth);

			Trigger(trigger);
		}

		// Stored every frame, so healing never fires and each drop is reported once.
		lastHealth = player.Health;
	}

	public int GetHealth()
	{
		return player.Health;
	}
}
