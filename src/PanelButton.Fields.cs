using UnityEngine;

public partial class PanelButton
{
	public UILabel ButtonText;
	/// <summary>
	/// An unassigned Color is transparent black, which would leave disabled text invisible.
	/// </summary>
	public Color ButtonTextDisabledColor;
	public GameObject disabledObject;
	public GameObject hoverObject;
}
