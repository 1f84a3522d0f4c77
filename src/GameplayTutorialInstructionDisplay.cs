/*
 * Base display that fades alpha linearly between 0 and 1 over FadeDuration. It stays enabled only
 * while a fade runs and deactivates its object once a fade out ends; subclasses extend SetAlpha
 * and OnFadeOut.
 */
using UnityEngine;

public partial class GameplayTutorialInstructionDisplay : MonoBehaviour
{
	protected virtual void Start()
	{
		inverseFadeDuration = 1f / FadeDuration;

		// A FadeIn called before Start keeps the display active.
		if (!inited)
		{
			NGUITools.SetActive(this, false);
			enabled = false;
		}
	}

	public void FadeOut()
	{
		enabled = true;

		fadingIn = false;
		fadeEndsAt = Time.time + FadeDuration;
	}

	public void FadeIn()
	{
		inited = true;
		NGUITools.SetActive(this, true);

		enabled = true;

		fadingIn = true;
		fadeEndsAt = Time.time + FadeDuration;

		SetAlpha(0f);
	}

	private void Update()
	{
		if (fadingIn)
		{
			// With FadeDuration 0.5 and 0.1 seconds left, fading in gives alpha 0.8 and fading out
			// gives 0.2.
			SetAlpha(Mathf.Clamp01(1f - inverseFadeDuration * (fadeEndsAt - Time.time)));
		}
		else
		{
			SetAlpha(Mathf.Clamp01(inverseFadeDuration * (fadeEndsAt - Time.time)));
		}

		if (Time.time >= fadeEndsAt)
		{
			enabled = false;

			if (!fadingIn)
				OnFadeOut();
		}
	}

	protected virtual void OnFadeOut()
	{
		NGUITools.SetActive(this, false);
	}

	protected virtual void SetAlpha(float alpha)
	{
		Background.alpha = (alpha * 0.5f);
	}
}
