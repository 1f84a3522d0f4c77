/*
 * Shows a bar for a pwn in progress and a label that announces how it ended. UpdateProgress sets
 * the bar width as a fraction of the width captured in Awake. PwnSucceeded and PwnCancelled set a
 * message and a countdown, and Update uses that countdown to fade the label, and the bar if it is
 * still shown, before hiding everything. Awake must run first because it looks up and caches the
 * components.
 */
using Twitch;
using UnityEngine;

public partial class UI_PwnProgress : MonoBehaviour
{
	public bool IsVisible
	{
		// Any visibility change also restores full opacity and the default bar colour, which
		// undoes a fade left behind by Update.
		set
		{
			isVisible = value;
			background.enabled = isVisible;
			progressBar.enabled = isVisible;
			successLabel.enabled = isVisible;
			
			background.color = new Color(1, 1, 1, 1);
			progressBar.color = defaultBarColor;
			successLabel.material.color = new Color(1, 1, 1, 1);
		}
		get { return isVisible; }
	}
	
	public void Awake()
	{
		progressBar = transform.Find("PwnProgressBar").GetComponent<GUITexture>();
		background = transform.Find("PwnProgressBarBG").GetComponent<GUITexture>();
		successLabel = transform.Find("SuccessLabel").GetComponent<GUIText>();
		
		defaultBarColor = progressBar.color;
		IsVisible = false;
		
		originalBarWidth = progressBar.pixelInset.width;
		originalFontSize = successLabel.fontSize;
	}
	
	public void Update()
	{
		if(secondsToDisplayText > 0)
		{
			successLabel.enabled = true;
			
			// Alpha stays at 1 until the last third of a second and then falls linearly; for
			// example, 0.2 s left gives an alpha of 0.6.
			float alpha = Mathf.Min(1f, 3f * secondsToDisplayText);
			successLabel.material.color = new Color(1, 1, 1, alpha);
			if(background.enabled)
			{
				background.color = new Color(1, 1, 1, alpha);
				progressBar.color = new Color(1, 0, 0, alpha);
			}
			
			secondsToDisplayText -= Time.fixedDeltaTime;
			if(secondsToDisplayText <= 0)
			{
				IsVisible = false;
				secondsToDisplayText = -1;
			}
		}
	}
	
	public void UpdateProgress(float progress)
	{
		// A progress of zero or less hides the bar, and every call cancels a pending message
		// countdown by setting it to -1.
		IsVisible = (progress > 0);
		secondsToDisplayText = -1;
		
		Rect pixelInset = progressBar.pixelInset;
		pixelInset.width = progress * originalBarWidth;
		progressBar.pixelInset = pixelInset;
	}
	
	public void SetPlayerNames(string playerNames)
	{
		successLabel.text = pwningText + " " + playerNames;
		GUITextUtilities.FindBestFontSize(successLabel, originalBarWidth, originalFontSize, 4);
	}
	
	public void PwnSucceeded(string playersBeingPwned)
	{
		IsVisible = false;
		successLabel.text = pwnSucceededText + " " + playersBeingPwned;
		
		secondsToDisplayText = pwnSuccessDuration;
	}
	
	public void PwnCancelled()
	{
		successLabel.text = pwnCancelledText;
		secondsToDisplayText = pwnCancelledDuration;
	}
}
