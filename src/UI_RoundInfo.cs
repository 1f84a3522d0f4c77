/*
 * Drives the round HUD from round-state callbacks, each of which passes through setRoundState.
 * That method stores an end time and the new state, then refreshes visibility through OnVisible.
 * During Setup and Countdown a pre-round panel cycles through queued preparation messages and a
 * countdown; in other states the round info and the mode-specific widgets created in OnGameSession
 * are shown. Update rewrites the timers every frame and plays a tick sound once per whole second
 * near the end of a round or of the start countdown.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using Twitch;
using Twitch.DataContracts.GameServer;
using UnityEngine;

[AddComponentMenu("Valvafen/UI/GameSession/UI_RoundInfo")]
public partial class UI_RoundInfo : Navigable
{
	public int SecondsToPlayRoundEndCountdownSound = 10;
	public int SecondsToPlayRoundStartCountdownSound = 5;
	public int ShowPreRoundTextFor = 3;
	
	public void OnGameSession(GameTypes gameType)
	{
		// Each widget is created only for its matching game types and stays null otherwise, which
		// is why every later use checks it for null.
		if(gameType == GameTypes.TonkEliminationPaintball || gameType == GameTypes.TonkFlagCaptureTDM || gameType == GameTypes.TonkDominationCTF || gameType == GameTypes.TonkOffensiveTDMCaptureAndHold)
		   	Teams = GameObjectUtilities.CreatePrefab<UI_RoundInfo_Teams>(UI_RoundInfo_Teams.PrefabPath, anchor.transform);
		if(gameType == GameTypes.TonkFlagCaptureTDM)
				Flags = GameObjectUtilities.CreatePrefab<UI_RoundInfo_Flags>(UI_RoundInfo_Flags.PrefabPath, anchor.transform);
		if(gameType == GameTypes.TonkDominationCTF)
			CaptureBar = GameObjectUtilities.CreatePrefab<UI_RoundInfo_CapturePointBar>(UI_RoundInfo_CapturePointBar.PrefabPath, anchor.transform);
		
		isVisible = true;
		IsVisible = false;
	}
	
	protected override void OnVisible(bool vis)
	{
		enabled = isVisible;
		
		bool preround = currentRoundState == RoundState.StateEnum.Setup || currentRoundState == RoundState.StateEnum.Countdown;
		
		NGUITools.SetEnabled(RoundInfoGO, !preround);
		NGUITools.SetActive(PreRoundInfoGO, preround);
		if(Teams != null)
			Teams.IsVisible = isVisible && !preround;
		if(CaptureBar != null)
			CaptureBar.IsVisible = isVisible && !preround;
		if(Flags != null)
			Flags.IsVisible = isVisible && !preround;
		
		// In an offline session without bots, the timer and its parent are hidden, and hideTimer
		// stops Update from writing to the timer.
		if(GameSession.Instance.IsOfflineSession && !((AiGameSession)(object)GameSession.Instance).GetUseBots)
		{
			roundTimerTextField.gameObject.SetActive(false);
			roundTimerTextField.transform.parent.gameObject.SetActive(false);
			hideTimer = true;
		}
	}
	
	public void OnRoundSetup(RoundState roundState)
	{
		setRoundState(roundState);
	}
	
	public void OnRoundCountdown(RoundState roundState)
	{
		setRoundState(roundState);
	}
	
	public void OnRoundStart(RoundState roundState)
	{
		// While a map change is pending the call is ignored, so the previous state and end time
		// stay in place.
		if(GameSession.Instance.ChangingToMap != null)
		   return;
		
		setRoundState(roundState);
	}
	
	public void OnRoundEnd(RoundState roundState)
	{
		if(Flags != null)
			Flags.SetCarryingFlag(false);
		
		setRoundState(roundState);
	}
	
	void setRoundState(RoundState roundState)
	{
		if(Flags != null)
			Flags.SetCarryingFlag(false);
		
		var lastState = currentRoundState;
		
		// With 30 seconds remaining the end time is set 31 s ahead, so the floored count reads 31
		// at once and reads 1 when the reported time runs out.
		roundEndTime = Time.time + roundState.SecondsRemaining + 1;
		currentRoundState = roundState.NewState;
		bool preround = currentRoundState == RoundState.StateEnum.Setup || currentRoundState == RoundState.StateEnum.Countdown;
		
		// The queue is built only when none exists, and the countdown panel starts transparent so
		// that Update can fade it in later.
		if(preround && preRoundQueue == null)
		{
			preRoundQueue = new Queue<string>();
			preRoundQueue.Enqueue(LocDataManager.GetString(LocStrings.GameUI_Prep_0));
			preRoundQueue.Enqueue(LocDataManager.GetString(LocStrings.GameUI_Prep_1));
			
			countdownPanel.alpha = 0;
		}
		
		// The start sound plays only on the transition into InProgress, not on repeated InProgress
		// updates.
		if(currentRoundState == RoundState.StateEnum.InProgress && lastState != currentRoundState)
		{
			LocSoundPack.Instance.RoundStart.Play();
		}
		
		OnVisible(isVisible);
	}
	
	void Update()
	{
		if(preRoundQueue != null)
		{
			if(currentRoundState == RoundState.StateEnum.Setup || currentRoundState == RoundState.StateEnum.Countdown)
			{
				// Every ShowPreRoundTextFor seconds the next queued message replaces the setup
				// text. Once the queue is empty, Setup repeats a third message, while Countdown
				// fades the countdown panel in over one second after the last message's slot has
				// ended.
				if(Time.time >= preRoundTextShownAt + ShowPreRoundTextFor)
				{
					if(preRoundQueue.Count > 0)
					{
						SetupField.text = preRoundQueue.Dequeue();
						preRoundTextShownAt = Time.time;
					}
					else if(currentRoundState == RoundState.StateEnum.Setup)
					{
						SetupField.text = LocDataManager.GetString(LocStrings.GameUI_Prep_2);
						preRoundTextShownAt = Time.time;
					}
					else if(currentRoundState == RoundState.StateEnum.Countdown)
					{
						countdownPanel.alpha = Mathf.Clamp01(Time.time - (preRoundTextShownAt + ShowPreRoundTextFor));
					}
				}
				
				// The setup panel fades in over the first second after a message appears and fades
				// out from halfway through its slot. With a 3 s slot, for example, the alpha at
				// 2.5 s is 0.5.
				float la = Mathf.Clamp01(Time.time - preRoundTextShownAt);
				if(Time.time >= preRoundTextShownAt + (0.5f * ShowPreRoundTextFor))
				{
					la = Mathf.Clamp01((preRoundTextShownAt + ShowPreRoundTextFor) - Time.time);
				}
				
				setupPanel.alpha = la;
			}
		}
		
		float secondsLeft = roundEndTime - Time.time;
		int wholeSecs = Mathf.FloorToInt(secondsLeft);
		
		if(currentRoundState == RoundState.StateEnum.InProgress && !hideTimer)
		{
			roundTimerTextField.text = ClientStringUtilities.SecondsToTimeString(wholeSecs);	
		}
		
		if(currentRoundState == RoundState.StateEnum.Countdown)
		{
			CountdownSecondsField.text = Mathf.Max(0, wholeSecs).ToString();
		}
		
		// Sounds are gated on a change of the whole-second value, so each second ticks at most
		// once, and only while more than zero seconds remain. With the defaults, the end ticks
		// sound from 10 down to 1.
		if(lastSecondsLeft != wholeSecs)
		{
			if(wholeSecs > 0)
			{
				if(currentRoundState == RoundState.StateEnum.InProgress && wholeSecs <= SecondsToPlayRoundEndCountdownSound)
				{
					AudioItem audioItem = GlobalResources.GetGlobalResources().Sounds.Round.RoundEndCountdownTick;
					if(audioItem != null)
						AudioItem.Create(audioItem);
				}
				
				// Start ticks cover the Waiting state as well as Countdown, and by default run
				// from 5 down to 1.
				if(currentRoundState == RoundState.StateEnum.Waiting || currentRoundState == RoundState.StateEnum.Countdown)
				{
					if(wholeSecs <= SecondsToPlayRoundStartCountdownSound)
					{
						AudioItem audioItem = GlobalResources.GetGlobalResources().Sounds.Round.RoundStartCountdownTick;
						if(audioItem != null)
							AudioItem.Create(audioItem);
					}
				}
			}
			
			lastSecondsLeft = wholeSecs;
		}
	}
	
	public void SetCarryingFlag(bool carrying)
	{
		if(Flags != null)
			Flags.SetCarryingFlag(carrying);
	}
}
