using UnityEngine;
using System;

public partial class FillBar
{
	public GUITexture background;
	/// <summary>
	/// delta, fill and rect have no access modifier, so they are private to FillBar.
	/// </summary>
	Fill delta;
	Fill fill;
	public UI_Element uiElement;
	Rect rect;
	public Vector2 Size;
	public Vector2 FillInset;
	public float BarTweenSeconds;
	public AnimationCurve BarTweenCurve;
	public Texture2D DeltaGoodTexture;
	public Texture2D DeltaBadTexture;

	private partial class Fill
	{
		/// <summary>
		/// With no modifiers, these fields are private to Fill.
		/// </summary>
		float fraction;
		FillBar fillBar;
		GUITexture fill;
		Rect cacheRect;
	}
}
