using UnityEngine;

public partial class GameplayTutorialSuccessDisplay : MonoBehaviour
{
	private void Awake()
	{
		Hide();
	}

	public void ShowSuccess()
	{
		enabled = true;

		hideAt = Time.time + SecondsToShow;

		NGUITools.SetEnabled(this, true);

		// Calling Update here sets the starting alpha and position in the same frame, before the
		// next Update runs.
		Update();

		if (Sound != null)
			SingletonBehaviour<WorldAudioManager>.Instance.PlayAudio(
				Sound.audioSource.clip, WorldAudioManager.AudioSourceType.GUI, transform);
	}

	private void SetAlpha(float alpha)
	{
		ThumbsUp.alpha = alpha;
	}

	private void Hide()
	{
		NGUITools.SetEnabled(this, false);
		enabled = false;
	}

	private void Update()
	{
		// Calculate the alpha to use (so it fades in and out).
		float timeLeft = hideAt - Time.time;
		float inverseTimeLeft = SecondsToShow - timeLeft;
		// Fade in/fade out over 0.25 seconds.
		float alpha = Mathf.Clamp01(4f * inverseTimeLeft);
		if (timeLeft < inverseTimeLeft)
			alpha = Mathf.Clamp01(4f * timeLeft);
		SetAlpha(alpha);

		// Calculate the padding between the bottom of the screen and this element.
		float padding = (1f - alpha) * -100;

		// NaN leaves the x and z positions unchanged.
		transform.SetLocalPosition(float.NaN, padding, float.NaN);
		if (Time.time > hideAt)
			Hide();
	}
}
