/*
 * Sets up the weapon detail view and draws a durability bar whose width, colour and percentage
 * label follow a durability fraction.
 */
using System;
using Twitch.DataContracts.Profile;
using UnityEngine;

public partial class WeaponTreeDetailLevel : Navigable
{

	public WeaponTreeDetailLevel()
	{
		FromWeaponTree = true;
		green = new Color(0f, 0.55f, 0f);
	}

	public void SetDurability(float durabilityPx)
	{
		durabilityPx = Mathf.Min(1.0f, durabilityPx);

		Vector3 vector = DurabilityBar.transform.localScale;
		// Fractions above 1 are capped first, and the width never drops below 0.01. For example,
		// 0.7 gives 70 percent of the maximum width and a green bar.
		DurabilityBar.transform.localScale = new Vector3(Math.Max(0.01f, DURABILITY_BAR_MAX_WIDTH * durabilityPx), vector.y, vector.z);

		Color color = Color.white;
		if (durabilityPx > 0.5f)
		{
			color = green;
		}
		else if (durabilityPx > DURABILITY_THRESHOLD_RED)
		{
			color = Color.yellow;
		}
		else if (durabilityPx > 0f)
		{
			color = Color.red;
		}
		else
		{
			color = Color.red;
		}

		DurabilityBar.color = color;
		DurabilityPx.text = ClientStringUtilities.PercentToString(durabilityPx);
	}
		
}
