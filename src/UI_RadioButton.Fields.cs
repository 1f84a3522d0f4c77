using UnityEngine;

public partial class UI_RadioButton
{
	public bool isSelected;
	public GUITexture radioGuiTexture;
}
