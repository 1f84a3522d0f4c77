/*
 * Shows the active player buff: its pickup model, name, seconds remaining and a draining ring.
 * AddBuff builds the display from the buff's resource and definition data, resets the banner and
 * starts HandleTweens. HandleTweens widens the banner and slides the text in, waits UP_TIME, then
 * tweens both back and fades the background. Update refreshes the timer from server time, and
 * RemoveBuff or Hide tear the display down.
 */
using System.Collections;
using UnityEngine;
using static UI_Manager;
using Twitch;

public partial class UI_Buffs : Navigable
{

	public float TextWidth()
	{
		// Half the rendered text width, scaled by the smaller screen dimension.
		return BuffNameText.GetComponent<Renderer>().bounds.extents.x * Mathf.Min(Screen.width, Screen.height);
	}

	public float ActiveTextPositionX()
	{
		return Screen.width * DEFAULT_BACKGROUND_ALPHA - TextWidth() * .5f;
	}
	
	public float ActiveScaleX()
	{
		return Screen.width * DEFAULT_BACKGROUND_ALPHA  + TextWidth() * .15f;
	}

	/// <summary>
	/// AnimationManager tweens this property by its name; each set writes the banner's x scale with
	/// a fixed y scale of 82.
	/// </summary>
	public float ScaleX
	{
		get
		{
			return scaleX;
		}
		set
		{
			scaleX = value;
			Notification.transform.localScale = new Vector3( scaleX, 82, 1 );
		}
	}
	
	public float TextPositionX
	{
		get
		{
			return textPositionX;
		}
		set
		{
			textPositionX = value;
			BuffNameText.transform.localPosition = new Vector3(textPositionX, -23, -4);
			// The shadow follows the text, offset by 3 on both axes and placed one step behind it.
			BuffNameTextShadow.transform.localPosition = new Vector3(textPositionX + 3, - 26, - 3);
			
		}
	}
	
	void Update()
	{
		if (GameSession.Instance == null)
			return;

		if (Buff != null)
		{
			int now = GameSession.Instance.ServerTimeInMS;
			// Integer division rounds down and one is added, so 2.3 s left shows 3, and an expired
			// buff still shows 1.
			int seconds = Mathf.Max( (Buff.ExpireTime - now) / 1000, 0 ) + 1;
			string timerString = seconds.ToString()+LocDataManager.GetString(LocStrings.UISeconds);
			TimeTextShadow.text = TimeText.text = timerString;

			int total = Buff.ExpireTime-Buff.StartedAt;
			// The ring shows the fraction of time left: a 10 s buff that is 4 s in fills 0.6; the
			// clamp keeps it between 0 and 1.
			this.RingFill.fillAmount = 1 - Mathf.Clamp01( (float)(now-Buff.StartedAt) / total );
		}
	}

	public void AddBuff(PlayerBuff buff)
	{
		BuffResourceData buffRD = GlobalResources.GetGlobalResources().GetBuffData(buff.Id);
		BuffDefinition buffDef = GlobalGameData.Data.GetBuff(buff.Id);
		// Nothing is shown for a buff with no pickup model.
		if (buffRD != null && buffRD.Pickup != null)
		{
			Pickup = (GameObject)Object.Instantiate( buffRD.Pickup );
			Pickup.transform.parent = PowerupChild.transform;
			Pickup.transform.localPosition = new Vector3( 78, -108, -50 );
			Pickup.transform.localScale = Vector3.one;

			BuffNameText.text = BuffNameTextShadow.text = buffDef.DisplayName;
			Color col = buffRD.color;
			BuffNameText.GetComponent<Renderer>().material.color = col;

			this.Buff = buff;
			IsVisible = true;

			// Make buff name size come out right
			BuffNameTextMeshField.FindBestFontSize(500, 40, 20);
			BuffNameShadowTextMeshField.FindBestFontSize(500, 40, 20);

			// Activate buff
			ResetBuff();
			StartCoroutine(HandleTweens());
		}
	}
	
	private void ResetBuff()
	{
		ScaleX = DEFAULT_SCALE_X;
		Notification.alpha = DEFAULT_BACKGROUND_ALPHA;
		TextPositionX = DEFAULT_TEXT_POSITION_X;
	}
	
	private IEnumerator HandleTweens ()
	{
		AnimationManager.Tween ( this, "ScaleX", ActiveScaleX(), TRANSITION_TIME);
		AnimationManager.Tween ( this, "TextPositionX", ActiveTextPositionX(), TRANSITION_TIME );
		
		yield return new WaitForSeconds( UP_TIME );
		
		AnimationManager.Tween ( this, "ScaleX", DEFAULT_SCALE_X, TRANSITION_TIME );
		AnimationManager.Tween ( Notification, "alpha", 0, TRANSITION_TIME, 
			AnimationCurve.Linear( 0,0,1,1 ), .2f );
		AnimationManager.Tween ( this,  "TextPositionX", DEFAULT_TEXT_POSITION_X, TRANSITION_TIME );
	}
	
	public void RemoveBuff(PlayerBuff buff)
	{
		// Removes the display only if this is the buff being shown; other ids are ignored.
		if (Buff != null && Buff.Id == buff.Id)
			Hide();
	}
	
	public void Hide()
	{
		Destroy(Pickup);
		Pickup = null;
		Buff = null;
		IsVisible = false;
	}
}
