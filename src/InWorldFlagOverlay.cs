/*
 * Marks a team's flag in the world with a flag icon and a base icon, both tinted friendly or
 * enemy. The base icon shows only while the flag is home, the opposite of InWorldFlagBaseOverlay.
 * The setters mark the view dirty and Update refreshes it once.
 */
using UnityEngine;
using Twitch;

public partial class InWorldFlagOverlay : InWorldOverlay
{
	public InWorldFlagOverlay()
		: base()
	{
		friendlyColor = Color.blue;
		enemyColor = Color.red;
		needsUpdating = true;
	}

	public bool IsFriendly
	{
		get
		{
			return isFriendly;
		}
		set
		{
			if(isFriendly == value)
				return;
			isFriendly = value;
			needsUpdating = true;
		}
	}

	public CTFFlagState FlagState
	{
		get
		{
			return flagState;
		}
		
		set
		{
			if(flagState == value)
				return;
			flagState = value;
			needsUpdating = true;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		flagIcon = transform.Find("Flag Icon").GetComponent<GUITexture>();
		baseIcon = transform.Find("Base Icon").GetComponent<GUITexture>();
		baseIconUIElement = baseIcon.GetComponent<UI_Element>();
		
		// Screen bounds come from the base icon, not the flag icon.
		graphicBounds = new Vector2(baseIcon.pixelInset.width, baseIcon.pixelInset.height);
		
		lockToEdges = false;
	}

	void Update()
	{
		if(needsUpdating)
		{
			needsUpdating = false;
			UpdateView();
		}
	}

	private void UpdateView()
	{
		flagIcon.color = (isFriendly ? friendlyColor : enemyColor);
		baseIcon.color = flagIcon.color;
		baseIconUIElement.IsVisible = flagState == CTFFlagState.Home;
	}
}
