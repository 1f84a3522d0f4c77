/*
 * Shows one sliding banner with a localized award text, an optional downloaded icon and a coin
 * line for duplicate items. Both public Show methods reduce their arguments to a text, an icon
 * path and an optional item id, then pass them to the private Show, which records shownAt. Update
 * hides the banner two seconds later, and IsReady lets callers skip a new banner within 0.2
 * seconds of the last one. Item ids awarded this game are kept in AwardIdList, which OnGameStarted
 * clears, so the same item awarded twice in one game counts as a duplicate.
 */
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.Profile;
using IxroNix;
using System.Collections.Generic;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class AwardBannerPanel : UIGenericSlidePanel
{
	[SerializeField] private TextMeshProUGUI text;
	[SerializeField] private TextMeshProUGUI duplicateText;
	[SerializeField] private TextMeshProUGUI coinText;
	[SerializeField] private RawImage image;

	/// <summary>
	/// Icon path of the latest Show, or null when it had none. SetTexture compares against it to
	/// drop textures that arrive after a newer banner has replaced the request.
	/// </summary>
	private string lastIconPath;
	/// <summary>
	/// Time.time of the last Show. It is set back to zero after the fade-out or when the parent is
	/// disabled, which makes IsReady true and leaves the Update timeout already expired.
	/// </summary>
	private float shownAt;

	/// <summary>
	/// Ids of items awarded during the current game that the profile did not own yet.
	/// </summary>
	private List<string> AwardIdList = new List<string>();

	public enum NotificationType
	{
		NONE,

		// Kill awards
		KILL,
		MELEE_KILL,
		HEADSHOT,
		NUTSHOT,
		BACKSTAB,

		// Item awards
		REWARD,

		// CTF
		CTF_PICKUP,
		CTF_CAPTURE,
		CTF_RETURN,

		// TD
		WAVE_START,
		WAVE_CLEARED
	};

	[System.Serializable]
	private class NotificationStrings : SerializableDictionary<NotificationType, LocStrings> { }

	protected override float Offset => -100;

	/// <summary>
	/// Example: shown at 5.0, a call at 5.1 gets false and a call at 5.25 gets true.
	/// </summary>
	public bool IsReady => !gameObject.activeSelf || (Time.time - shownAt > .2f);

	public void Show( NotificationType type, int killCount = 0, string iconPath = null, string partId = null )
	{
		if( type == NotificationType.KILL )
		{
			Show( GetLocalizedKillText( killCount ), null, null );
		}
		else
		{
			Show( GetLocalizedNotification( type ), iconPath, partId );
		}
	}

	public void ShowWithAwardCode( NotificationType type, int killCount = 0, string iconPath = null, GameplayAwardCodes awardCode = GameplayAwardCodes.NONE )
	{
		if( awardCode == GameplayAwardCodes.NONE )
			return;

		// A KILL uses the award definition's own HUD string, so killCount is unused here. Other
		// types use the generic text and pass no item id, so no duplicate check runs.
		var awardDef = GlobalGameData.Data.GameplayAwards[awardCode];
		if( type == NotificationType.KILL )
		{
			Show( awardDef.HUDString, null, null );
		}
		else
		{
			Show( GetLocalizedNotification( type ), iconPath, null );
		}
	}

	public void OnGameStarted()
	{
		AwardIdList.Clear();
	}

	private string GetLocalizedKillText( int count )
	{
		// Turns a 0-based count into the 1..10 scale: 0 becomes 1 (plain kill), 4 becomes 5
		// (pentakill), and 15 becomes 16, which clamps to 10. A count of -1 or less ends at 0,
		// matches no case and yields an empty string.
		count = Mathf.Clamp( ++count, 0, 10 );
		switch( count )
		{
			case 1: { return LocDataManager.GetString( LocStrings._2510_KILL ); }
			case 2: { return LocDataManager.GetString( LocStrings._1439_DOUBLE_KILL ); }
			case 3: { return LocDataManager.GetString( LocStrings._1440_TRIPLE_KILL ); }
			case 4: { return LocDataManager.GetString( LocStrings._1441_QUAD_KILL ); }
			case 5: { return LocDataManager.GetString( LocStrings._1442_PENTAKILL ); }
			case 6: { return LocDataManager.GetString( LocStrings._1443_LLAMA_KILLER ); }
			case 7: { return LocDataManager.GetString( LocStrings._1444_LLAMA_CRUSHER ); }
			case 8: { return LocDataManager.GetString( LocStrings._1445_DEADLY ); }
			case 9: { return LocDataManager.GetString( LocStrings._1446_UNSTOPPABLE ); }
			case 10: { return LocDataManager.GetString( LocStrings._1447_SUPER_KILLER ); }
		}
		return string.Empty;
	}

	private string GetLocalizedNotification( NotificationType type )
	{
		switch( type )
		{
			case NotificationType.MELEE_KILL: { return LocDataManager.GetString( LocStrings._8372_MELEE_KILL ); }
			case NotificationType.HEADSHOT: { return LocDataManager.GetString( LocStrings._8376_HEADSHOT ); }
			case NotificationType.NUTSHOT: { return LocDataManager.GetString( LocStrings._8377_NUTSHOT ); }
			case NotificationType.BACKSTAB: { return LocDataManager.GetString( LocStrings._8378_BACKSTAB ); }
			case NotificationType.REWARD: { return LocDataManager.GetString( LocStrings._8379_NEW_SKIN ); }
			case NotificationType.CTF_PICKUP: { return LocDataManager.GetString( LocStrings._8373_FLAG_TAKEN ); }
			case NotificationType.CTF_CAPTURE: { return LocDataManager.GetString( LocStrings._8374_FLAG_CAPTURED ); }
			case NotificationType.CTF_RETURN: { return LocDataManager.GetString( LocStrings._8375_FLAG_RETURNED ); }
			// The two wave types return fixed English text rather than a localization lookup.
			case NotificationType.WAVE_CLEARED: { return "WAVE CLEARED!"; }
			case NotificationType.WAVE_START: { return "WAVE INCOMING!"; }
		}
		// NONE and KILL fall through to an empty string, because kill text comes from
		// GetLocalizedKillText.
		return string.Empty;
	}

	private void Show( string text, string iconPath = null, string awardId = null )
	{
		this.text.text = text;
		shownAt = Time.time;

		if( !gameObject.activeSelf )
			SetActive( true );

		if( !string.IsNullOrEmpty( iconPath ) )
		{
			// Stored before the texture request so the callback can tell whether this is still the
			// newest icon.
			lastIconPath = iconPath;

			if( rewardSound != null )
				WorldAudioManager.Instance.PlayAudio( rewardSound.GetComponent<AudioSource>().clip, WorldAudioManager.AudioSourceType.GUI, Camera.main.transform );

			LocSoundPack.Instance.RewardReceived.Play();

			// The download may finish later. Its callback runs SetTexture, which ignores the
			// result if another icon was shown in the meantime.
			WebTextureManager.GetWebTexture( iconPath, null, ( wt ) => SetTexture( iconPath, wt.Image ) );
		}
		else
		{
			lastIconPath = null;
		}

		// default visual
		if( CheckForDuplicateItem( awardId ) == true )
		{
			duplicateObject.SetActive( true );
			// The duplicate payout is 30% of the item's coin cost, truncated and formatted with
			// en-US grouping: a cost of 5000 gives 1500 and shows "+1,500".
			this.coinText.text = "+" + ((int)(GlobalGameData.Data.AvatarPartsByID[awardId].CoinCost * .3f)).ToString( "N0", CultureInfo.CreateSpecificCulture( "en-US" ) );
			SetImageColor( ColorTG.FromHex( 0xc0c0c0, 1f ));
		}
		else
		{
			duplicateObject.SetActive( false );
			SetImageColor(ColorTG.FromHex( 0xffffff, 1f ));
		}
		
		// Don't just leave default image with no actual icon showing up
		image.gameObject.SetActive( lastIconPath != null );
	}

	private void Update()
	{
		// Hides the banner two seconds after the last Show, but only while CurrentTweenState is
		// TweenOutOrStable.
		if( shownAt + 2f < Time.time && CurrentTweenState == TweenState.TweenOutOrStable )
			SetActive( false );
	}

	private void SetTexture( string iconPath, Texture2D tex )
	{
		if( iconPath != lastIconPath )
		{
			return;
		}

		image.texture = tex;
	}

	protected override void OnTweenOutComplete()
	{
		// Zeroing makes IsReady true at once and keeps the Update timeout satisfied.
		shownAt = 0f;
	}

	protected override void OnPostParentDisabled()
	{
		base.OnPostParentDisabled();
		// Hides the banner without the slide and resets the timestamp, so the banner is hidden and
		// ready when its parent is enabled again.
		SetActiveInstant( false );
		shownAt = 0f;
	}

	private bool CheckForDuplicateItem(string awardId)
	{
		// A null id is never a duplicate and is never recorded.
		if (awardId == null)
			return false;

		bool hasDuplicate = false;

		// for all avatars
		foreach( var avatarData in ProfileManager.Profile.Avatar.PartsByIndex )
		{
			if( avatarData.Value.Id == awardId )
			{
				hasDuplicate = true;
				break;
			}
		}

		if (!hasDuplicate)
		{
			// for current awards (not part of profile yet they might be duplicates)
			for( int i = 0; i < AwardIdList.Count; ++i )
			{
				if( AwardIdList[i] == awardId )
				{
					hasDuplicate = true;
					break;
				}
			}

			if( hasDuplicate == false )
			{
				// Only the first award of an id is recorded, so a second award of the same id in
				// the same game matches the loop above.
				AwardIdList.Add(awardId);
			}
		}


		return hasDuplicate;
	}

	private void SetImageColor(Color col)
	{
		image.color = col;
	}
}
