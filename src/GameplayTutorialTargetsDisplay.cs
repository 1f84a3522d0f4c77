/*
 * Row of target sprites that fades in with none hit and colors the first count targets with
 * HitColor.
 */
using UnityEngine;

public partial class GameplayTutorialTargetsDisplay : GameplayTutorialInstructionDisplay
{
	public GameplayTutorialTargetsDisplay()
	{
		HitColor = Color.red;

		unhitColor = Color.white;
	}

	private void Awake()
	{
		// Save the starting color
		unhitColor = Targets[0].color;
	}

	public void Show()
	{
		SetHit(0);
		FadeIn();
	}

	public void SetHit(int count)
	{
		targetsHit = count;

		for (int t = 0; t < Targets.Length; ++t)
		{
			// For example, count 2 colors targets 0 and 1.
			bool targetHit = (count > t);
			Targets[t].color = (targetHit ? HitColor : unhitColor);
		}
	}

	protected override void SetAlpha(float alpha)
	{
		foreach (UISprite target in Targets)
			target.alpha = alpha;
	}
}
