using System.Collections;
using IxroNix;
using TMPro;
using Twitch;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD's pwn progress: a bar that fills while the local player pwns, and a message when it
/// succeeds or is cancelled.
/// </summary>
public class PwnProgressPanel : UIGenericFadePanel
{
	[SerializeField] private Image progressBar;
	[SerializeField] private TextMeshProUGUI playersText;
	[SerializeField] private TextMeshProUGUI messageText;
	[SerializeField] private float messageDuration = 2f;

	Coroutine hideLater;

	public void SetPlayers(string playersBeingPwned)
	{
		playersText.SetText(LocDataManager.GetString(LocStrings.VerbPwning) + " " + playersBeingPwned);
	}

	// Progress runs from 0 to 1; 0 or less hides the panel.
	public void PwnProgress(float progress)
	{
		StopHideLater();
		progressBar.fillAmount = Mathf.Clamp01(progress);
		messageText.SetText(string.Empty);
		if (progress > 0f)
		{
			if (!gameObject.activeSelf) SetActive(true);
		}
		else if (gameObject.activeSelf)
		{
			SetActive(false);
		}
	}

	public void PwnSucceeded(string playersBeingPwned)
	{
		ShowMessage(LocDataManager.GetString(LocStrings.VerbPwned) + " " + playersBeingPwned);
	}

	public void PwnCancelled()
	{
		ShowMessage(LocDataManager.GetString(LocStrings.Cancelled));
	}

	void ShowMessage(string message)
	{
		StopHideLater();
		SetActive(true);
		messageText.SetText(message);
		hideLater = StartCoroutine(HideAfter(messageDuration));
	}

	IEnumerator HideAfter(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		hideLater = null;
		SetActive(false);
	}

	void StopHideLater()
	{
		if (hideLater != null)
		{
			StopCoroutine(hideLater);
			hideLater = null;
		}
	}
}
