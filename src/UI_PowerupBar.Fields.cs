using UnityEngine;

public partial class UI_PowerupBar
{
	public float PwnPanelWidth;
	public UIPanel PwnBarPanel;
	public UISprite PwnBar;
}
