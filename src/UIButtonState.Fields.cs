using UnityEngine;

public partial class UIButtonState
{
	public GameObject HoverObject;
	public GameObject DisabledObject;
	/// <summary>
	/// This is a UIWidget reference, not a Color value.
	/// </summary>
	public UIWidget TextDisabledColor;
}
