/*
 * Passes health and armor to the health bar and shows sprint stamina as a clipped bar.
 */
using UnityEngine;

public partial class UI_PlayerStats : Navigable
{
	public UI_PlayerStats()
	{
	}

	public void SetHealthAndArmor(int health, int maxHealth, int armor, int maxArmor)
	{
		this.HealthBar.SetHealthAndArmor(health, maxHealth, armor, maxArmor);
	}

	public void SetSprint(float percent, bool canSprint)
	{
		percent = Mathf.Clamp(percent, 0f, 1f);
		Vector4 clipRange = this.SprintBarPanel.clipRange;
		// The clip width is twice the clamped fraction times SprintPanelWidth; the bar is half
		// transparent when sprinting isn't possible.
		clipRange.z = 2f * percent * this.SprintPanelWidth;
		this.SprintBarPanel.clipRange = clipRange;
		this.SprintBar.alpha = ((!canSprint) ? 0.5f : 1f);
	}
}
