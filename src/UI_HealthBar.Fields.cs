using UnityEngine;

public partial class UI_HealthBar
{
	public UISlicedSprite ArmorBar;
	public UIPanel ArmorBarPanel;
	public UISprite ArmorIcon;
	public UISlicedSprite HealthBar;
	public UIPanel HealthBarPanel;
	public UISprite HealthIcon;
	public float HealthPanelWidth;
	public TextMesh HealthText;
}
