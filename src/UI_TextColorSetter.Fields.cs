using UnityEngine;

public partial class UI_TextColorSetter
{
	/// <summary>
	/// A single serialized color; its inspector value replaces the default.
	/// </summary>
	public Color TextColor;
}
