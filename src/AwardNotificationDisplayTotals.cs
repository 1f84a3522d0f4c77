/*
 * Shows running XP and coin totals with the same 0.35-second grow-and-fade as the award rows.
 * AddAward tweens both counters upward, and ResetAmounts sets them to zero. DelayedDeactivation
 * stores a deadline that LateUpdate checks every frame to hide the panel.
 */
using System.Collections;
using System.Collections.Generic;
using Twitch;
using Twitch.DataContracts;
using IxroNix;
using UnityEngine;
using UnityEngine.UI;

public class AwardNotificationDisplayTotals : UIGenericFadePanel
{
	[SerializeField] private UIDynamicAmount xpAmount;
	[SerializeField] private UIDynamicAmount coinsAmount;

	RectTransform localTransform;
	LayoutElement layoutElement;
	TweenTGGroup tweenGroup;

	/// <summary>
	/// Time.time after which LateUpdate hides the panel. Each DelayedDeactivation call replaces it,
	/// so a later call extends the display.
	/// </summary>
	float turnOffTime;

	const float TWEEN_TIME = .35f;
	const float PREFFERED_HEIGHT = 88f;

	protected override void InitPanel()
	{
		base.InitPanel();

		localTransform = GetComponent<RectTransform>();
		layoutElement = GetComponent<LayoutElement>();
		tweenGroup = new TweenTGGroup();
	}

	public void AddAward( int xp, int coins )
	{
		xpAmount.TweenAddAmount( xp );
		coinsAmount.TweenAddAmount( coins );
	}

	public void ResetAmounts()
	{
		xpAmount.SetAmount( 0, false );
		coinsAmount.SetAmount( 0, false );
	}

	public void DelayedDeactivation( float stayTime )
	{
		// Example: called at time 10 with a stay of 3, the panel hides after 13.35, once no tween
		// is running.
		turnOffTime = Time.time + stayTime + TWEEN_TIME;
	}

	private void LateUpdate()
	{
		// A deadline already in the past hides the panel on the first frame that is not tweening.
		if( Time.time > turnOffTime && IsTweening == false )
			SetActive( false );
	}

	protected override IEnumerator TweenInPanel()
	{
		tweenGroup.Add( TweenTG.Tween( localTransform, RectTransformVector2.SizeDelta, Axis2.Y, 0f, PREFFERED_HEIGHT, TWEEN_TIME, IxroNix.Easing.Mode.QuintOut ) );
		tweenGroup.Add( TweenTG.Tween( layoutElement, LayoutElementVector2.PreferredSize, Axis2.Y, 0f, PREFFERED_HEIGHT, TWEEN_TIME, IxroNix.Easing.Mode.QuintOut ) );

		tweenGroup.Add( TweenTG.Tween( canvasGroup, 0f, 1f, TWEEN_TIME, IxroNix.Easing.Mode.QuadIn ) );

		yield return new WaitForTweenGroup( tweenGroup );
	}
}
