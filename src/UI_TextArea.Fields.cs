using UnityEngine;

public partial class UI_TextArea
{
	/// <summary>
	/// Size and TextSize are separate fields: a Vector2 and a Rect.
	/// </summary>
	public Vector2 Size;
	public string lastText;
	public Rect TextSize;
}
