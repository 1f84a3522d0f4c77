using UnityEngine;

public partial class UI_TextArea
{
	public string lastText;
	public Rect TextSize;
}
