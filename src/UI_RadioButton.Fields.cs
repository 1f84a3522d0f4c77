using UnityEngine;

public partial class UI_RadioButton
{
	public bool isSelected;
	public Texture SelectedTexture;
	public Texture UnselectedTexture;
	public GUITexture radioGuiTexture;
}
