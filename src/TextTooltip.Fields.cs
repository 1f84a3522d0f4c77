using UnityEngine;

public partial class TextTooltip
{
	public UITextField Text;
	/// <summary>
	/// A sliced sprite, so it can be resized without stretching its corners.
	/// </summary>
	public UISlicedSprite Background;
}
