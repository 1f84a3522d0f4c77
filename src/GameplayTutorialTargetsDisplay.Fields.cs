using UnityEngine;

public partial class GameplayTutorialTargetsDisplay
{
	public Color HitColor;
	public System.Collections.Generic.List<UISprite> Targets;
	public int targetsHit;
	public Color unhitColor;
}
