using strange.extensions.context.impl;
using UnityEngine;

public partial class MainMenuContextView
{
	public Transform Bottom;
	public Transform BottomLeft;
	public Transform BottomRight;
	public Transform Center;
	public Transform Left;
	public Transform Right;
	public Transform Top;
	public Transform TopLeft;
	public Transform TopRight;
	/// <summary>
	/// Nullable, so it can also hold no id at all.
	/// </summary>
	public int? GameVariationId;
}
