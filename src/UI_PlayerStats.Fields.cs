using UnityEngine;

public partial class UI_PlayerStats
{
	public float SprintPanelWidth;
}
