using UnityEngine;

public partial class UISliderState
{
	public GameObject activeSprite;
	public GameObject inactiveSprite;
	public UIWidget fill;
	/// <summary>
	/// Unassigned colors stay (0,0,0,0), which is transparent black.
	/// </summary>
	public Color activeColor;
	public Color inactiveColor;
}
