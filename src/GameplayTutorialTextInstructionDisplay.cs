using UnityEngine;

public partial class GameplayTutorialTextInstructionDisplay : GameplayTutorialInstructionDisplay
{
	public GameplayTutorialTextInstructionDisplay()
	{
	}

	protected override void Start()
	{
		// Calculate the background padding around the body field.
		float heightPadding = Background.transform.localScale.y - BodyField.height;
		padding = new Vector2(20f, heightPadding);

		base.Start();
	}

	public void ShowText(string instruction)
	{
		// While a text is shown, the old one fades out first and the new one appears in OnFadeOut.
		if (enabled)
		{
			// Transition and update the new text.
			pendingText = instruction;
			FadeOut();
		}
		else
		{
			// Update the text then fade in.
			FadeIn();

			BodyField.text = instruction.ReplaceKeyNames("[", "]");
			BodyField.WrapText(Background.transform.localScale.x - padding.x);

			float height = BodyField.height + padding.y;
			// The background height follows the wrapped text, and its width stays the same.
			Background.transform.SetLocalScale(float.NaN, height);

			pendingText = null;
		}
	}

	protected override void OnFadeOut()
	{
		base.OnFadeOut();

		// If we have new text, show it.
		if (!string.IsNullOrEmpty(pendingText))
			ShowText(pendingText);
	}

	protected override void SetAlpha(float alpha)
	{
		base.SetAlpha(alpha);

		BodyField.alpha = alpha;
	}
}
