/*
 * Shows power-up charge by clipping the panel to twice the clamped fraction times PwnPanelWidth.
 */
using UnityEngine;

public partial class UI_PowerupBar : Navigable
{
	public UI_PowerupBar()
	{
	}

	public void SetPowerup(float percent)
	{
		percent = Mathf.Clamp(percent, 0f, 1f);
		Vector4 clipRange = this.PwnBarPanel.clipRange;
		clipRange.z = 2f * percent * this.PwnPanelWidth;
		this.PwnBarPanel.clipRange = clipRange;
	}
}
