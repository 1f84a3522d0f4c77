using UnityEngine;

public partial class UI_TextCheckBox
{
	/// <summary>
	/// CheckText and UncheckedText are two separate strings shown through the legacy GUIText
	/// components below.
	/// </summary>
	public string CheckText;
	public GUIText textField;
	public GUIText titleField;
	public string UncheckedText;
}
