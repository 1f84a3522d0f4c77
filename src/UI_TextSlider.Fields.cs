using UnityEngine;
using System.Collections.Generic;

public partial class UI_TextSlider
{
	/// <summary>
	/// Starts as an empty list rather than null, so it can be enumerated before any option is
	/// added.
	/// </summary>
	public List<Option> options = new List<Option>();
	public float fractionMax;
	public float fractionMin;
	public GUIText textField;
	public GUIText titleField;
}
