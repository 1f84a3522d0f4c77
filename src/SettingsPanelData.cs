/*
 * Popup data whose show and hide methods do nothing.
 */
using Twitch;
using UnityEngine;

public class SettingsPanelData : IPopupData
{
	public void ShowPopup(IPopupCreator creator)
	{
	}

	public void HidePopup(IPopupCreator creator)
	{
	}
}
