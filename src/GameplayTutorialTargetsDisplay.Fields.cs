using UnityEngine;

public partial class GameplayTutorialTargetsDisplay
{
	public Color HitColor;
	public UISprite[] Targets;
	/// <summary>
	/// targetsHit is a plain int, and nothing here ties it to Targets.Length.
	/// </summary>
	public int targetsHit;
	public Color unhitColor;
}
