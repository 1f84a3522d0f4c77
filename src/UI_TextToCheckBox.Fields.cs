using UnityEngine;

public partial class UI_TextToCheckBox
{
	/// <summary>
	/// Pairs a TextMesh with a UICheckbox; both references are independent.
	/// </summary>
	public TextMesh text;
	public UICheckbox box;
}
