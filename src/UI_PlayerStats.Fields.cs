using UnityEngine;

public partial class UI_PlayerStats
{
	public float SprintPanelWidth;
	public UI_HealthBar HealthBar;
	public UIPanel SprintBarPanel;
	public UISprite SprintBar;
}
