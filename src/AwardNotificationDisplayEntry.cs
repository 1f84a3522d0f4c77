/*
 * Displays one row of the award list. Populate fills the icon, the uppercased message, and the XP
 * and coin texts. The slide-in grows the row from 0 to 88 units tall while fading it in over 0.35
 * seconds. DelayedDeactivation schedules the fade-out, and when that finishes OnTweenOutComplete
 * hands the entry to the owner's onDone callback.
 */
using System.Collections;
using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts;
using IxroNix;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AwardNotificationDisplayEntry : UIGenericFadePanel
{
	[SerializeField] private Image icon;
	[SerializeField] private TextMeshProUGUI text;
	[SerializeField] private TextMeshProUGUI xpText;
	[SerializeField] private TextMeshProUGUI coinsText;

	RectTransform localTransform;
	LayoutElement layoutElement;
	TweenTGGroup tweenGroup;

	/// <summary>
	/// Called with this entry after each fade-out completes; the owner sets it through SetOnDone.
	/// </summary>
	System.Action<AwardNotificationDisplayEntry> onDone;

	const float TWEEN_TIME = .35f;
	const float PREFFERED_HEIGHT = 88f;

	protected override void InitPanel()
	{
		base.InitPanel();

		localTransform = GetComponent<RectTransform>();
		layoutElement = GetComponent<LayoutElement>();
		tweenGroup = new TweenTGGroup();
	}

	public void Populate( Sprite icon, string msg, int xp, int coins )
	{
		this.icon.sprite = icon;
		this.text.SetText( msg.ToUpper() );
		this.xpText.SetText( xp.ToString() );
		this.coinsText.SetText( coins.ToString() );
	}

	public void SetOnDone( System.Action<AwardNotificationDisplayEntry> onDone )
	{
		this.onDone = onDone;
	}

	public void DelayedDeactivation( float stayTime )
	{
		StartCoroutine( DoDelayedDeactivation( stayTime ) );
	}

	IEnumerator DoDelayedDeactivation( float stayTime )
	{
		// The wait counts the slide-in time as well as stayTime: with a stay of 2, the fade-out is
		// requested 2.35 seconds after the call.
		yield return new WaitForSeconds( TWEEN_TIME + stayTime );

		// Skipped if a tween is still running at that moment.
		if( IsTweening == false )
			SetActive( false );
	}

	protected override IEnumerator TweenInPanel()
	{
		// Height is animated on both the RectTransform and the LayoutElement preferred size, so a
		// layout group that sizes rows from LayoutElement sees the same growing height.
		tweenGroup.Add( TweenTG.Tween( localTransform, RectTransformVector2.SizeDelta, Axis2.Y, 0f, PREFFERED_HEIGHT, TWEEN_TIME, IxroNix.Easing.Mode.QuintOut ) );
		tweenGroup.Add( TweenTG.Tween( layoutElement, LayoutElementVector2.PreferredSize, Axis2.Y, 0f, PREFFERED_HEIGHT, TWEEN_TIME, IxroNix.Easing.Mode.QuintOut ) );

		tweenGroup.Add( TweenTG.Tween( canvasGroup, 0f, 1f, TWEEN_TIME, IxroNix.Easing.Mode.QuadIn ) );

		yield return new WaitForTweenGroup( tweenGroup );
	}

	protected override void OnTweenOutComplete()
	{
		base.OnTweenOutComplete();

		if( onDone != null )
			onDone( this );
	}

	protected override void OnPostParentDisabled()
	{
		base.OnPostParentDisabled();

		// Deactivates the GameObject directly instead of fading it out.
		gameObject.SetActive( false );
	}
}
