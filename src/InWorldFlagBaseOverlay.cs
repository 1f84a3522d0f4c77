/*
 * Shows an in-world icon over a team's flag base, tinted friendly or enemy, and visible only while
 * that flag is away from home. The property setters only mark a change, and Update applies it
 * once. Assigning the same values every frame therefore does no redraw work.
 */
using UnityEngine;
using Twitch;

public partial class InWorldFlagBaseOverlay : InWorldOverlay
{
	public InWorldFlagBaseOverlay()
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
		baseIcon = transform.Find("Base Icon").GetComponent<GUITexture>();
		baseIconUIElement = baseIcon.GetComponent<UI_Element>();
		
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
		baseIcon.color = (isFriendly ? friendlyColor : enemyColor);
		// At home the matching InWorldFlagOverlay shows its own base icon instead.
		baseIconUIElement.IsVisible = (flagState != CTFFlagState.Home);
	}
}
