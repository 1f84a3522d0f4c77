/*
 * Shows a stacked feed of kill and award notifications with coin and XP amounts, plus running
 * totals that count up over one second. The add methods work out the rewards and call
 * addNotification. addNotification fills a pool of MaxNotifications rows on demand, moves the
 * oldest row to the front and restarts the count-up. Each frame, Update positions, fades and frees
 * rows by their ShownAt time, then drives the totals through UpdateTotals, clearing them once no
 * row is showing. AwardNotification wraps the child widgets of one pooled row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UI;
using Twitch;

[AddComponentMenu("Valvafen/UI/GameSession/UI_AwardNotifications")]
public partial class UI_AwardNotifications : Navigable
{
	public float SecondsToShowNotifications = 5.0f;
	public int MaxNotifications = 4;
	public float NotificationHeight = 45.0f;

	private List<AwardNotification> queue;
	private float countUpEndsAt = -1.0f;
	private int lastCoins = -1;

	/// <summary>
	/// AddAwardNotification drops these codes; the three player-kill codes are the ones
	/// AddLocalKillNotification sums itself.
	/// </summary>
	static List<GameplayAwardCodes> HiddenAwards;
	static UI_AwardNotifications ()
	{
		HiddenAwards = new List<GameplayAwardCodes>();
		HiddenAwards.Add(GameplayAwardCodes.PlayerKilled);
		HiddenAwards.Add(GameplayAwardCodes.PlayerKilledHeadshot);
		HiddenAwards.Add(GameplayAwardCodes.PlayerKilledLong);
		HiddenAwards.Add(GameplayAwardCodes.RCP_KILL);
	}

	public UI_AwardNotifications ()
	{
		queue = new List<AwardNotification>();
	}

	void Update ()
	{
		float targetAlpha = 0;
		
		// index counts rows still visible and sets each row's slot and dimming; expired rows don't
		// advance it, so later rows close the gap.
		int index = 0;
		foreach ( AwardNotification n in queue )
		{
			// skip notifications with ShownAt == -1
			if( n.ShownAt == -1 )
			{
				continue;
			}

			// Rows past MaxNotifications visible slots are hidden and freed at once; this can
			// happen after UpdateMaxNotifications lowers the limit below the pool size.
			if ( index < MaxNotifications )
			{
				// With the default 5 s, a row shown at t=10 has 2 s left at t=13, so its alpha
				// stays 1; at t=14.5 the alpha is 0.5.
				float timeLeft = SecondsToShowNotifications - ( Time.time - n.ShownAt );
				
				// fade out during the last second of its display time
				float alpha = Mathf.Min( 1.0f, timeLeft );
				
				// Tracks the brightest undimmed row, so the totals fade only with the last row
				// still showing.
				targetAlpha = Mathf.Max( targetAlpha, alpha );
				// cascade the notifications in animation effect
				// the buildup of new notifications makes the bottom ones dim
				alpha = Mathf.Max( 0, alpha - index * 0.25f );
				
				// Example: the third visible row (index 2) at full alpha is drawn at 0.5, and the
				// fifth at 0.
				n.SetAlpha( alpha ); 
				
				// adjust its position according to its position in the list
				float yOffset = bottomSpace + index * NotificationHeight;
				// Index 0 is the bottom slot; index 2 with the default height sits 90 above
				// bottomSpace.
				n.SetY( yOffset );

				// if supposed shown time for this notification has elapsed, mark it as free
				if ( timeLeft > 0.0f )
				{
					index++;
				}
				else
				{
					// The freed row is not counted, so the next row drops into its slot on this
					// same frame.
					n.ShownAt = -1.0f;
				}
			}
			else
			{
				n.SetAlpha( 0.0f );
				n.ShownAt = -1.0f;
			}
		}
		
		// now that we've cycled through all notifications, update the totals
		if ( index > 0 )
		{
			// Are we still counting totalXP/totalCoins?
			if ( Time.time > countUpEndsAt )
			{
				countUpEndsAt = -1.0f;
				UpdateTotals( totalCoins, totalXp, targetAlpha );
			}
			else
			{
				// Update number of coins based on time
				float percent = 1 - Mathf.Max( 0, countUpEndsAt - Time.time );
				// countUpEndsAt is one second after the latest add, so percent runs from 0 to 1;
				// with 0.4 s left, percent is 0.6 and the shown value is 60% of the way from the
				// start value to the total.
				int coins = (int)( coinStart + percent * ( totalCoins - coinStart ) );
				int xp = (int)( xpStart + percent * ( totalXp - xpStart ) );
				UpdateTotals( coins, xp, targetAlpha );
			}
		}
		else if (totalCoins > 0 || totalXp > 0)
		{
			// no notifications, all fades have finished, must clear totals
			totalXp = 0;
			totalCoins = 0;
			UpdateTotals( totalCoins, totalXp, 0);
		}
	}
	
	public void UpdateTotals( int coins, int xp, float alpha )
	{
		totalCoinField.Text = coins.ToString();
		totalXPField.Text = xp.ToString();

		// The coin text is re-measured only when the value changes, and the coin label is placed 7
		// units past the end of the text.
		if ( coins != lastCoins )
		{
			float textWidth = totalCoinField.GetTextWidth();
			MathUtilities.SetLocalPosition(totalCoinLabel.transform, totalCoinField.transform.localPosition.x + textWidth + 7);
		}
		lastCoins = coins;

		totalCoinField.Alpha = alpha;
		totalCoinLabel.Alpha = alpha;
		totalXPField.Alpha = alpha;
		totalXPLabel.Alpha = alpha;
		totalCoinField.enabled = alpha > 0;
		totalCoinLabel.enabled = alpha > 0;
		totalXPField.enabled = alpha > 0;
		totalXPLabel.enabled = alpha > 0;
	}
	
	public void AddLocalKillNotification( string playerName, DamageFlags flags )
	{
		GameplayAwardDefinition award = GlobalGameData.Data.GameplayAwards[GameplayAwardCodes.PlayerKilled];
		int totalXp = award.RewardGXP;
		int totalCoins = award.RewardCoins;

		// The headshot and long-range awards add on top of the base kill reward; a kill with both
		// flags sums all three.
		if ( (flags & DamageFlags.Headshot) > 0 )
		{
			award = GlobalGameData.Data.GameplayAwards[GameplayAwardCodes.PlayerKilledHeadshot];
			totalXp += award.RewardGXP;
			totalCoins += award.RewardCoins;
		}
		
		if ( (flags & DamageFlags.LongRange) > 0 )
		{
			award = GlobalGameData.Data.GameplayAwards[GameplayAwardCodes.PlayerKilledLong];
			totalXp += award.RewardGXP;
			totalCoins += award.RewardCoins;
		}
		
		string hudString = LocDataManager.FormatString( LocStrings.KillUIFeed, playerName.ToUpper() );
		
		// Kill rows always use the wider background layout.
		addNotification( hudString, totalCoins, totalXp, KillIcon, true );
	}
	
	public void AddAwardNotification ( Twitch.DataContracts.GameServer.AwardData awardData )
	{
		if (HiddenAwards.Contains(awardData.AwardCode))
			return;

		// GlobalGameData.Data.GameplayAwards is <GameplayAwardCode, GameplayAwardDefinition>
		if ( !GlobalGameData.Data.GameplayAwards.ContainsKey( awardData.AwardCode ) )
		{
			Debug.LogError("Award received, but AwardCode not in award data: GameplayAwardCodes."+awardData.AwardCode);
			return;
		}

		GameplayAwardDefinition award = GlobalGameData.Data.GameplayAwards[awardData.AwardCode];
		int totalCoins = awardData.LootPackage.Coins;
		int totalXp = awardData.LootPackage.GXP;
		// XP is the package's GXP plus every weapon XP entry.
		foreach(KeyValuePair<string, int> weaponXP in awardData.LootPackage.WeaponXPs)
			totalXp += weaponXP.Value;

		// Skip awards that don't give XP
		// The server spams us with 0-award awards
		if (totalCoins==0 && totalXp==0)
			return;

		string awardName = award.AwardCode.ToString().ToLower();
		Texture icon = LogoIcon;
		// Codes starting with flag or pwn get their own icon; all others get the logo.
		if (awardName.StartsWith("flag"))
			icon = FlagIcon;
		if (awardName.StartsWith("pwn"))
			icon = PwnIcon;

		string hudString = award.HUDString;
		// badge icons need to work like this
		if (string.IsNullOrEmpty(hudString))
		{
			// With no HUD string, exactly one coin uses the singular text, more coins use the
			// plural text, and XP-only awards fall back to the description.
			if (totalCoins==1)
				hudString = LocDataManager.GetString(LocStrings.UIFeedAward);
			else if (totalCoins>0)
				hudString = LocDataManager.GetString(LocStrings.UIFeedAwards);
			else
				hudString = award.Description;
		}

		bool useLargeWidth = false;
		addNotification( hudString, totalCoins, totalXp, icon, useLargeWidth);
	}

	private void addNotification( string hudString, int coins, int xp, Texture iconTexture, bool useLargeWidth )
	{
		// if we haven't reached max notifications yet, instantiate a new template
		for ( int i = queue.Count; i < MaxNotifications; i++ )
		{
			GameObject notification = (GameObject)Instantiate( template.RootGO );
			notification.transform.parent = bottomAnchor.transform;
			notification.transform.localPosition = template.RootGO.transform.localPosition;
			notification.transform.localScale = Vector3.one;
			
			AwardNotification n = new AwardNotification( notification.transform );
			n.SetAlpha( 0 );
			
			queue.Add( n );
		}
		
		// Rows are inserted at index 0, so the last row is the oldest or a freed one; reusing it
		// puts the newest row in the bottom slot and pushes the others up one slot.
		AwardNotification awardUI = queue.Last();
		queue.Remove( awardUI );

		awardUI.SetValues( hudString, coins, xp, iconTexture, useLargeWidth );
		awardUI.SetAlpha( 1f );
		
		queue.Insert( 0, awardUI );
		
		// The count-up restarts from the numbers currently shown, so a new award during a count
		// continues from the displayed values; the fields must hold integer text.
		xpStart = int.Parse( totalXPField.Text );
		coinStart = int.Parse( totalCoinField.Text );
		totalCoins += coins;
		totalXp += xp;
		countUpEndsAt = Time.time + 1;
	}
	
	public void UpdateMaxNotifications( int newMax )
	{
		MaxNotifications = newMax;
	}
	
	/// <summary>
	/// Caches one row's widgets by child name and shifts the left background, text and icon to
	/// switch between the prefab's wide layout and a fixed 312-unit width.
	/// </summary>
	public class AwardNotification
	{
		public AwardNotification( Transform trans )
		{
			RootGO = trans.gameObject;
			backgroundLeft = trans.Find( "BackgroundLeft" ).GetComponent<UISlicedSprite>();
			backgroundRight = trans.Find( "BackgroundRight" ).GetComponent<UISlicedSprite>();
			textField = new global::UI.TextMeshField( trans.Find( "Text" ) );
			coinField = new global::UI.TextMeshField(trans.Find("CoinText") );
			xpField = new global::UI.TextMeshField(trans.Find("XPText"));
			coinLabel = new global::UI.TextMeshField(trans.Find("CoinLabel"));
			xpLabel = new global::UI.TextMeshField(trans.Find("XPLabel"));
			icon = trans.Find( "Icon" ).GetComponent<UITexture>();

			// Offsets are stored relative to the prefab's own width, so SetValues can subtract
			// either width; subtracting the wide one restores the original positions.
			largerWidth = backgroundLeft.transform.localScale.x;
			backgroundXOffset = backgroundLeft.transform.localPosition.x + largerWidth;
			iconXOffset = icon.transform.localPosition.x + largerWidth;
			textXOffset = textField.transform.localPosition.x + largerWidth;

			// Any future instantiations of Notifications will default to 0% and have the transparency of the first
			if(backgroundAlpha == -1)
				backgroundAlpha = backgroundLeft.alpha;
		}
		
		public void SetValues( string text, int coins, int xp, Texture iconTexture, bool useLargerWidth )
		{
			textField.Text = text;
			coinField.Text = coins.ToString();
			xpField.Text = xp.ToString();
			icon.mainTexture = iconTexture;
			ShownAt = Time.time;

			Vector3 vec = backgroundLeft.transform.localPosition;
			// With the smaller width, the background, text and icon each move right by the
			// difference between the two widths.
			vec.x = backgroundXOffset - (useLargerWidth ? largerWidth : smallerWidth);
			backgroundLeft.transform.localPosition = vec;
			
			vec = backgroundLeft.transform.localScale;
			vec.x = useLargerWidth ? largerWidth : smallerWidth;
			backgroundLeft.transform.localScale = vec;
			
			vec = textField.transform.localPosition;
			vec.x = textXOffset - (useLargerWidth ? largerWidth : smallerWidth);
			textField.transform.localPosition = vec;
			
			vec = icon.transform.localPosition;
			vec.x = iconXOffset - (useLargerWidth ? largerWidth : smallerWidth);
			icon.transform.localPosition = vec;
		}
		
		public void SetAlpha( float alpha )
		{
			// Update calls this every frame, so repeats of the same alpha are skipped; lastAlpha
			// starts at -1, so the first call always applies.
			if ( lastAlpha == alpha)
				return;

			// The backgrounds are scaled by the shared prefab transparency, while text and icon
			// use the full alpha.
			backgroundLeft.alpha = alpha * backgroundAlpha;
			backgroundRight.alpha = alpha * backgroundAlpha;
			
			icon.alpha = alpha;
			textField.Alpha = alpha;
			coinField.Alpha = alpha;
			xpField.Alpha = alpha;
			coinLabel.Alpha = alpha;
			xpLabel.Alpha = alpha;
			
			// Widgets at zero alpha are disabled rather than drawn fully transparent.
			backgroundLeft.enabled = alpha > 0;
			backgroundRight.enabled = alpha > 0;
			icon.enabled = alpha > 0;
			textField.enabled = alpha > 0;
			coinField.enabled = alpha > 0;
			xpField.enabled = alpha > 0;
			coinLabel.enabled = alpha > 0;
			xpLabel.enabled = alpha > 0;

			lastAlpha = alpha;
		}
		
		public void SetY( float y )
		{
			Vector3 vec = RootGO.transform.localPosition;
			vec.y = y;
			RootGO.transform.localPosition = vec;
		}
		
		void SetX( float x )
		{
			Vector3 vec = RootGO.transform.localPosition;
			vec.x = x;
			RootGO.transform.localPosition = vec;
		}
		static float backgroundAlpha = -1;
		UISlicedSprite backgroundLeft;
		UISlicedSprite backgroundRight;
		UI.TextMeshField textField;
		UI.TextMeshField coinField;
		UI.TextMeshField xpField;
		UI.TextMeshField coinLabel;
		UI.TextMeshField xpLabel;
		UITexture icon;

		float lastAlpha = -1;

		// initialize it at display time
		public float ShownAt = -1;
		
		public GameObject RootGO;

		float smallerWidth = 312f;
		float largerWidth;
		float backgroundXOffset;
		float iconXOffset;
		float textXOffset;
	}
}
