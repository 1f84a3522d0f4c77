using UnityEngine;

public partial class OutlinedUIButton
{
	public GameObject hoverObject;
	/// <summary>
	/// Unassigned Colors default to transparent black, with all channels zero.
	/// </summary>
	public Color OutlineColor;
	public Color OutlineHover;
	public Color OutlinePressed;
	public GameObject OutlineTweenTarget;
}
