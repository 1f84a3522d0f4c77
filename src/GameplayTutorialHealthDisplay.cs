/*
 * Fading health panel whose bar width scales with health out of 100, relative to the width saved
 * in Awake.
 */
using UnityEngine;

public partial class GameplayTutorialHealthDisplay : GameplayTutorialInstructionDisplay
{
	public GameplayTutorialHealthDisplay()
	{
	}

	private void Awake()
	{
		// Save the bar width
		barWidth = Bar.transform.localScale.x;
	}

	public void Show()
	{
		FadeIn();
		SetHealth(100);
	}

	public void SetHealth(int health)
	{
		// With a saved width of 200, health 50 gives 100; health 0 or less is floored at 0.001.
		Bar.transform.SetLocalScale(Mathf.Max(0.001f, barWidth * (health / 100f)));
		HealthField.text = health.ToString();
	}

	protected override void SetAlpha(float alpha)
	{
		base.SetAlpha(alpha);

		Bar.alpha = alpha;
		HealthField.alpha = alpha;
	}
}
