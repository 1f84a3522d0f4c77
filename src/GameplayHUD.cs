/*
 * Fronts the gameplay HUD: gameplay code reports health, ammo, timer, buff, pwn and award events
 * here, and each is forwarded to the matching display widget. ResetToDefault restores the widgets
 * on panel init and again on each local spawn, before the world overlay is set up. Awards always
 * reach the notification list, but the banner, its sounds and any streak text depend on
 * awardBanner being ready. The ammoRegenBuff flag, set and cleared by the buff methods, decides in
 * SetWeaponSlot whether the infinite-ammo indicator stays on after a weapon switch.
 */
using Twitch;
using Twitch.Shared;
using Twitch.DataContracts;
using Twitch.DataContracts.GameServer;
using IxroNix;
using UnityEngine;
using Twitch.DataContracts.Profile;

public partial class GameplayHUD : UIGenericPanel
{
	[SerializeField] private PwnPickerPanel pwnPicker;
	[SerializeField] private PwnProgressPanel pwnProgress;
	[SerializeField] private UIGenericFadePanel pwnPrompt;
	[SerializeField] private AwardBannerPanel awardBanner;
	[SerializeField] private ScopeOverlay scopeOverlay;
	[SerializeField] private WorldOverlay worldOverlay;

	/// <summary>
	/// Last state sent to pwnPrompt, used to skip repeated SetActive calls.
	/// </summary>
	private bool shouldShowPwnPrompt;
	/// <summary>
	/// True while the total-conversion ammo regen buff is active.
	/// </summary>
	private bool ammoRegenBuff;

	protected override void InitPanel()
	{
		base.InitPanel();
		ResetToDefault();
	}

	public void ResetToDefault()
	{
		healthDisplay.ResetToDefault();
		ammoDisplay.ResetToDefault();
		ammoRegenBuff = false;

		awardNotificationDisplay.ClearAll();

		pwnPicker.SetActiveInstant( false );
		pwnPicker.Init();

		pwnProgress.SetActiveInstant( false );
		pwnPrompt.SetActiveInstant( false );
		awardBanner.SetActiveInstant( false );

		// The round timer is hidden when this is true: an offline session that is neither an AI
		// nor a TD AI session, or an AiGameSession without bots.
		bool shouldShowTimer = GameSession.Instance != null && GameSession.Instance.IsOfflineSession && !GameSession.Instance.IsAISession && !GameSession.Instance.IsTdAISession;

		// Editor's GameSession is derived from AI GameSession, ignore that condition
		shouldShowTimer |= GameSession.Instance is AiGameSession s && !s.GetUseBots;

        roundTimerDisplay.gameObject.SetActive(!shouldShowTimer);

		// The minimap is hidden in the same offline non-AI case, except in an EditorGameSession,
		// which keeps it.
		bool shouldDisableMinimap = GameSession.Instance != null && GameSession.Instance.IsOfflineSession && !GameSession.Instance.IsAISession && !GameSession.Instance.IsTdAISession
			&& !(GameSession.Instance is EditorGameSession);
		minimapDisplay.gameObject.SetActive( !shouldDisableMinimap );

		// Clears any flag-carrying indicator left over from before the reset.
		SetCarryingFlag( false );
	}

	public void OnGameStarted()
	{
		awardBanner.OnGameStarted();
	}

	#region world overlay related
	public void ResetWorldOverlay()
	{
		worldOverlay.ResetWorldOverlay();
	}

	public void OnPlayerAdded(Player p)
	{
		worldOverlay.AddPlayer(p);
	}

	public void OnPlayerRemoved(Player p)
	{
		worldOverlay.RemovePlayer(p);
	}

	public void OnPlayerUpdateHealth(Player p)
	{
		worldOverlay.UpdatePlayerHealth(p);
	}

	public void OnPlayerUpdateName(Player p)
	{
		worldOverlay.UpdatePlayerName(p);
	}

	public void OnPlayerPwnState(Player p, bool state, float time)
	{
		worldOverlay.SetPwnState(p, state, time);
	}

	public void OnLocalPlayerSpawned()
	{
		// The reset runs before Setup, so the overlay is set up on a restored HUD.
		ResetToDefault();
		worldOverlay.Setup();
	}

	public void OnLocalPlayerChangeTeam()
	{
		worldOverlay.UpdateTeamColors();
	}
	#endregion

	#region round timer related
	public void SetGameType( Twitch.GameTypes gameType )
	{
		roundTimerDisplay.SetGameType( gameType );
		worldOverlay.SetGameType( gameType ); // need to update health display per gametype when fetching or setting new player

    }

	public void SetRoundState(RoundState roundState) // also used for Respawn waitime state
	{
		roundTimerDisplay.SetRoundState(roundState);
	}

	public void SetTeamScores(TeamScoreData teamScore)
	{
		roundTimerDisplay.UpdateTeamScores(teamScore);
	}

	public void SetWaveInfo(int currentWave, int maxWaves)
	{
		roundTimerDisplay.TowerDefenseTopBarTimer.UpdateWaveInfo(currentWave, maxWaves);
	}

	public void SetWaveBotInfo(int currentBotCount, int maxBotCount)
	{
		roundTimerDisplay.TowerDefenseTopBarTimer.UpdateWaveBotInfo(currentBotCount, maxBotCount);
	}

	public void SetHomeBaseInfo(int currentHealth, int maxHealth)
	{
		roundTimerDisplay.TowerDefenseTopBarTimer.UpdateHomeBaseInfo(currentHealth, maxHealth);
	}

	public void BounceAndIndicateHomeBaseDamage()
	{
		roundTimerDisplay.TowerDefenseTopBarTimer.BounceAndIndicateHomeBaseDamage();
	}

	#endregion
	#region health related
	public void SetHealth(int current, int max, bool noTween = false)
	{
		healthDisplay.SetHealth(current, max, noTween);
	}

	public void SetArmor(int current, int max, bool noTween = false)
	{
		healthDisplay.SetArmor(current, max, noTween);
	}

	#endregion

	#region sprint related
	public void SetSprint(float f, bool isSprintAvailable, bool areWeSprinting = false)
	{
		sprintDisplay.SetSprint(f, isSprintAvailable, areWeSprinting);
	}
	#endregion

	#region ammo related
	public void SetAmmo(int current, int total, int perMag, bool noTween = false)
	{
		ammoDisplay.SetAmmo( current, total, perMag, noTween );
	}

	public void SetGrenadeType(GrenadeType type)
	{

	}

	public void SetWeaponSlot(WeaponSlots slot)
	{
		// Melee always shows infinite ammo. With the regen buff, every slot except PISTOL shows it
		// too; without the buff, only Melee does.
		if (slot == WeaponSlots.Melee || (ammoRegenBuff && slot != WeaponSlots.PISTOL))	// note: this suppresses the display of _total_conversion_ infinite ammo for melee and sidearm.
		{
			ammoDisplay.SetInfiniteAmmo(true);
		}
		else
		{
			ammoDisplay.SetInfiniteAmmo(false);
		}
	}

	public void SetGrenades(int current, int max)
	{
		grenadeAmmoDisplay.SetAmmo(current, max);
	}
	#endregion

	#region scope overlay related
	public void SetScopeOverlay(bool state)
	{
		// AllowScope gates both showing and hiding the overlay, and the activeSelf check skips
		// calls that would not change its state.
		if (scopeOverlay.gameObject.activeSelf != state && scopeOverlay.AllowScope)
		{
			scopeOverlay.SetActiveInstant(state);
		}
	}

	public void SetScopeOverlayTexture(Texture2D tex)
	{
		scopeOverlay.SetTexture(tex);
	}
	#endregion

	#region Award Notification related
	public void AddAwardNotification( AwardData awardData )
	{
		// Every award reaches the notification list, even while the banner is busy.
		awardNotificationDisplay.AddAwardNotification( awardData );

		// Within 0.2 seconds of the last banner, neither a banner nor any of the sounds below is
		// played.
		if( awardBanner.IsReady == false )
			return;

		// Streak size from 1 to 10, or -1 for other codes. A plain KILL (1) skips the streak
		// branch and goes on to the loot and CTF checks.
		var killStreakAmount = IsKillAward(awardData);
		// Streak sounds start at index 0 for a double kill: TRIPLE_KILL (3) plays KillStreaks[1]
		// if that index exists, otherwise the generic Kill sound.
		if (killStreakAmount > 1)
		{
			// Kill Streaks
			if (killStreakAmount > 1 && killStreakAmount >= 2 && LocSoundPack.Instance.KillStreaks.IsValidIndex(killStreakAmount - 2))
				LocSoundPack.Instance.KillStreaks[killStreakAmount - 2].Play();
			else
				LocSoundPack.Instance.Kill.Play();

            //We don't need this notifiaction in TD 
            if (!GameSession.Instance.IsTdAISession)
            {
				// The banner text comes from the award code's definition, not from
				// killStreakAmount, and the sound above plays even when the banner is skipped.
				awardBanner.ShowWithAwardCode( AwardBannerPanel.NotificationType.KILL, killStreakAmount, null, awardData.AwardCode );
            }
		}
		else if( awardData.LootPackage.AvatarParts.Count > 0 )
		{
			// Only the first avatar part in the loot package is shown, and its id drives both the
			// icon and the banner's duplicate-item check.
			var icon = GlobalGameData.Data.AvatarPartsByID[awardData.LootPackage.AvatarParts[0].First].PortraitImage;
			awardBanner.Show( AwardBannerPanel.NotificationType.REWARD, 0, icon, awardData.LootPackage.AvatarParts[0].First );
		}
		else if (IsBannerWorthy(awardData) != AwardBannerPanel.NotificationType.NONE)
		{
			// Only the three CTF award codes produce a banner here; any other code shows nothing.
			awardBanner.Show( IsBannerWorthy(awardData), 0, null, null );
		}
	}

	public void AddKillNotification( string playerName, DamageFlags damageFlags )
	{
		awardNotificationDisplay.AddKillNotification( playerName );
	}

	public void ShowBanner(DamageFlags damageFlags)
	{
		if (awardBanner.IsReady == false)
			return;

		// Only melee kills produce a banner here; other kills return without one.
		if( (damageFlags & DamageFlags.Melee) != 0 )
		{
			// Flags are checked in the order headshot, nutshot, backstab, so a melee headshot that
			// is also a backstab shows HEADSHOT.
			if( (damageFlags & DamageFlags.Headshot) != 0 )
			{
				awardBanner.Show( AwardBannerPanel.NotificationType.HEADSHOT, 0, null, null );
				LocSoundPack.Instance.HeadshotKill.Play();
			}
			else if( (damageFlags & DamageFlags.Nutshot) != 0 )
			{
				awardBanner.Show( AwardBannerPanel.NotificationType.NUTSHOT, 0, null, null );
				LocSoundPack.Instance.NutshotKill.Play();
			}
			else if( (damageFlags & DamageFlags.Backstab) != 0 )
			{
				awardBanner.Show( AwardBannerPanel.NotificationType.BACKSTAB, 0, null, null );
				LocSoundPack.Instance.BackstabKill.Play();
			}
			else
			{
				LocSoundPack.Instance.Kill.Play();
				// KILL with a count of 0 shows the single-kill text.
				awardBanner.Show( AwardBannerPanel.NotificationType.KILL, 0, null, null );
			}
		}
	}
	#endregion Award Notification

	#region pwn picker related
	public void PwnSucceeded(string lastPlayersBeingPwned)
	{
		pwnProgress.PwnSucceeded(lastPlayersBeingPwned);
	}

	public void PwnCancelled()
	{
		pwnProgress.PwnCancelled();
	}

	public void PwnProgress(float progress)
	{
		pwnProgress.PwnProgress( progress );
	}

	public void PwnSetPlayers(string lastPlayersBeingPwned)
	{
		pwnProgress.SetPlayers(lastPlayersBeingPwned);
	}

	public void SetPwnPicker(bool state)
	{
		pwnPicker.SetActive(state);
	}

	public void SetPwnPrompt(bool state)
	{
		if (shouldShowPwnPrompt == state)
			return;

		shouldShowPwnPrompt = state;
		pwnPrompt.SetActive(state);
	}

	#endregion

	#region buff display related

	public void AddBuff(PlayerBuff playerBuff)
	{
		// Clearing first leaves at most one buff displayed and resets the infinite-ammo state
		// before it may be set again. An unknown buff id still clears the old buff.
		RemoveAllBuffs();

		BuffResourceData buffResourceData = GlobalResources.GetGlobalResources().GetBuffData( playerBuff.Id );

        if (buffResourceData != null)
		{
			buffDisplay.AddBuff(playerBuff, buffResourceData);

			// Only the total-conversion ammo regen buff turns on infinite ammo and sets the flag
			// that SetWeaponSlot reads.
			if (buffResourceData.BuffId == (int)BuffId.TotalConversionAmmoRegen)
			{
				ammoDisplay.SetInfiniteAmmo(true);
				ammoRegenBuff = true;
			}
		}
	}

	public void RemoveBuff(PlayerBuff playerBuff)
	{
		buffDisplay.RemoveBuff(playerBuff);

		var buffResourceData = GlobalResources.GetGlobalResources().GetBuffData( playerBuff.Id );

		// Removing any other buff leaves the infinite-ammo state unchanged.
		if (buffResourceData != null && buffResourceData.BuffId == (int)BuffId.TotalConversionAmmoRegen)
		{
			ammoDisplay.SetInfiniteAmmo(false);
			ammoRegenBuff = false;
		}
	}

	public void RemoveAllBuffs()
	{
		buffDisplay.RemoveAllBuffs();
		ammoDisplay.SetInfiniteAmmo(false);
		ammoRegenBuff = false;
	}
	#endregion

	public void SetCarryingFlag(bool state)
	{
		roundTimerDisplay.SetCarryingFlag(state);
	}

	private int IsKillAward(AwardData awardData)
	{
		// Maps the ten streak codes to counts 1..10, in the same order that AwardBannerPanel's
		// kill text uses. Any non-kill code returns -1.
		switch (awardData.AwardCode)
		{
			case GameplayAwardCodes.KILL:
				return 1;

			case GameplayAwardCodes.DOUBLE_KILL:
				return 2;

			case GameplayAwardCodes.TRIPLE_KILL:
				return 3;

			case GameplayAwardCodes.QUAD_KILL:
				return 4;

			case GameplayAwardCodes.PENTAKILL:
				return 5;

			case GameplayAwardCodes.LLAMA_KILLER:
				return 6;

			case GameplayAwardCodes.LLAMA_CRUSHER:
				return 7;

			case GameplayAwardCodes.DEADLY:
				return 8;

			case GameplayAwardCodes.UNSTOPPABLE:
				return 9;

			case GameplayAwardCodes.SUPER_KILLER:
				return 10;

			default:
				return -1;
		}
	}

	private AwardBannerPanel.NotificationType IsBannerWorthy(AwardData awardData)
	{
		switch (awardData.AwardCode)
		{
			case GameplayAwardCodes.CTF_CAPTURED_FLAG:
				return AwardBannerPanel.NotificationType.CTF_CAPTURE;
			case GameplayAwardCodes.CTF_RETURNED_FLAG:
				return AwardBannerPanel.NotificationType.CTF_RETURN;
			case GameplayAwardCodes.CTF_PICKUP_FLAG:
				return AwardBannerPanel.NotificationType.CTF_PICKUP;
			default:
				return AwardBannerPanel.NotificationType.NONE;
		}
	}
}
