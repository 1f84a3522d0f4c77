using UnityEngine;
using System;

public partial class FillBar
{
	public GUITexture background;
	Fill delta;
	Fill fill;
	public UI_Element uiElement;
}
