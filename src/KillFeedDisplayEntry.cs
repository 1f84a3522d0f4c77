using System.Collections;
using IxroNix;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One kill feed line: killer, weapon icon and victim, each name in its team colour.
/// </summary>
public class KillFeedDisplayEntry : UIGenericFadePanel
{
	public static readonly Color DEFAULT_COLOR = Color.white;

	[SerializeField] private TextMeshProUGUI perpText;
	[SerializeField] private TextMeshProUGUI victimText;
	[SerializeField] private RawImage weaponIcon;

	public void Populate(string perpName, Color perpColor, string victimName, Color victimColor, Texture weaponTex)
	{
		perpText.SetText(perpName ?? string.Empty);
		perpText.color = perpColor;
		// A pickup line has no victim.
		victimText.SetText(victimName ?? string.Empty);
		victimText.color = victimColor;
		weaponIcon.texture = weaponTex;
	}

	public void DelayedDeactivation(float stayTime)
	{
		StartCoroutine(DoDelayedDeactivation(stayTime));
	}

	IEnumerator DoDelayedDeactivation(float stayTime)
	{
		yield return new WaitForSeconds(fadeTime + stayTime);
		SetActive(false);
	}
}
