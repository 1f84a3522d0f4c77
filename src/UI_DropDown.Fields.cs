using UnityEngine;

public partial class UI_DropDown
{
	public UnityEngine.UI.Button Button;
	public bool isOpened;
	public string[] Options;
	public int SelectedIndex;
	public float startedEasingAt;
}
