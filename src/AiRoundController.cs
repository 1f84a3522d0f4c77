/*
 * Runs a round through the Setup, Starting, Playing, Ending and Ended states, one step per call to
 * Update. Each call adds 0.05 to SecondsSinceStarted, invokes RoundUpdateCallback, and then runs
 * the handler for the current state. Setup moves to Starting once CanRoundStartCallback returns
 * true, or, when that callback is null, once LocalPlayer.Instance exists. Starting counts in 0.05
 * steps up to the session grace period and then enters Playing, which resets KillsThisRound.
 * Playing moves to Ending by comparing server time with TimeStateStarted; GotoRoundState never
 * sets TimeStateStarted, so only SetRoundTime or ChangeStateTime can set or move it.
 */
using System;
using Twitch;
using Twitch.DataContracts.GameServer;
using UnityEngine;
using ZALDATEC;
using RoundState = Twitch.DataContracts.GameServer.RoundState;

public class AiRoundController  
{
	public Action<RoundState.StateEnum> RoundUpdateCallback;
	public Func<bool> CanRoundStartCallback;
	public Action<RoundState.StateEnum> RoundStateChangedCallback;

	public RoundState.StateEnum State
	{
		get;
		private set;
	}
	public int KillsThisRound { get; set; }

	public float SecondsPerRound
	{
		get
		{
			// Any value above -1 overrides the global setting. For example, setting 90 makes the
			// getter return 90, and setting -1 again falls back to GameSettings.SecondsPerRound.
			if (this.secondsPerRoundOverride > -1f)
			{
				return this.secondsPerRoundOverride;
			}
			return GlobalGameData.Data.GameSettings.SecondsPerRound;
		}
		set
		{
			this.secondsPerRoundOverride = value;
		}
	}

	public float SecondsRemaining
	{
		get
		{
			return 0f;
		}
	}

	public float CurrentTime
	{
		get
		{
			return 0f;
		}
	}

	public float StateDuration
	{
		get
		{
			// Setup returns -1 instead of a settings value. Any value outside the five listed
			// states gives 0.
			switch (State)
			{
				case RoundState.StateEnum.Setup:	return -1f;
				case RoundState.StateEnum.Starting: return GameSession.Settings.GracePeriod;
				case RoundState.StateEnum.Playing:	return SecondsPerRound;
				case RoundState.StateEnum.Ending:	return GameSession.Settings.RoundEndBufferTime;
				case RoundState.StateEnum.Ended:	return GlobalGameData.Data.GameSettings.SecondsBetweenRounds;
				default:							return 0f;
			}
		}
	}

	public bool IsPlaying
	{
		get
		{
			return this.State == RoundState.StateEnum.Playing;
		}
	}

	public bool IsOver
	{
		get
		{
			// This compares enum values, so it is true for Ending and for every state declared at
			// or after it.
			return this.State >= RoundState.StateEnum.Ending;
		}
	}

	public bool IsSettingUp
	{
		get
		{
			return this.State == RoundState.StateEnum.Setup;
		}
	}

	public AiRoundController(GameSession session)
	{
		this.KillsThisRound	 = 0;
		this.State = RoundState.StateEnum.Setup;
		// SecondsInRoundCanStartTime at -1 means the Starting countdown has not begun.
		// UpdateRoundStartingState turns that into 0 on its first tick.
		this.TimeStateStarted = Int32.MinValue;
		this.SecondsInRoundCanStartTime = -1.0F;
		this.GameSession = session;
	}

	public float SecondsSinceStarted
	{
		get
		{
			return secondsSinceStarted;
		}
		set
		{
			secondsSinceStarted = value;
		}
	}
	
	public int TimeStateStarted { get; private set; }

	public void GotoRoundState(RoundState.StateEnum newState, bool forceChange = false)
	{
		// A request for the current state is ignored unless forceChange is set, so neither the
		// entry action nor the callback fires twice.
		if (this.State == newState && !forceChange)
		{
			return;
		}

		this.State = newState;
		switch (this.State)
		{
			// Playing is the only state with an entry action, and it runs before
			// RoundStateChangedCallback sees the new state.
			case RoundState.StateEnum.Playing:
				this.OnRoundStarting();
				break;
		}
		if (this.RoundStateChangedCallback != null)
		{
			this.RoundStateChangedCallback(this.State);
		}
	}

	public void Update()
	{
		// This adds a fixed 0.05 per call and does not use elapsed time, so the value counts
		// seconds only if Update runs 20 times a second.
		this.SecondsSinceStarted += 0.05f;

		if (this.RoundUpdateCallback != null)
		{
			this.RoundUpdateCallback(this.State);
		}

		switch (this.State)
		{
			case RoundState.StateEnum.Setup:
				this.UpdatePrePlayState();
				break;
			case RoundState.StateEnum.Starting:
				this.UpdateRoundStartingState();
				break;
			case RoundState.StateEnum.Playing:
				// The end-of-round check runs only when bots are in use; otherwise Playing is
				// never left from here. The cast throws if GameSession.Instance is not an
				// AiGameSession.
				if (((AiGameSession)global::GameSession.Instance).GetUseBots)
				{
					this.UpdatePlayState();
				}
				break;
			case RoundState.StateEnum.Ending:
				this.UpdatePostPlayState();
				break;
			case RoundState.StateEnum.Ended:
				this.UpdateRoundEndState();
				break;
		}
	}

	public void ChangeStateTime(int time)
	{
		// This shifts the start time by a relative amount, while SetRoundTime replaces it
		// outright.
		this.TimeStateStarted += time;
	}

	public void SetRoundTime(int time)
	{
		this.TimeStateStarted = time;
	}

	private bool IsDoneSettingUp()
	{
		return LocalPlayer.Instance != null;
	}

	private void OnRoundStarting()
	{
		this.KillsThisRound = 0;
	}

	private void UpdatePrePlayState()
	{
		// Clearing the counter on every Setup tick makes each Starting phase count from zero.
		this.SecondsInRoundCanStartTime = -1f;

		if (CanRoundStartCallback != null)
		{
			if (CanRoundStartCallback())
			{
				this.GotoRoundState(RoundState.StateEnum.Starting);
			}
		}
		else if (this.IsDoneSettingUp())  // happens when no external things >cough< bots < cough< are spinning up and the onCanRoundStart callback is null
		{
			this.GotoRoundState(RoundState.StateEnum.Starting);
		}
	}

	private void UpdateRoundStartingState()
	{
		// The first Starting tick sets 0, and later ticks add 0.05. For example, with GracePeriod
		// 0.1 the values are 0, 0.05 and 0.1, so Playing begins on the third tick; a GracePeriod
		// of 0 or less begins it on the first tick.
		if (this.SecondsInRoundCanStartTime >= 0f)
		{
			this.SecondsInRoundCanStartTime += 0.05f;
		}
		else
		{
			this.SecondsInRoundCanStartTime = 0f;
		}

		if (this.SecondsInRoundCanStartTime >= this.GameSession.Settings.GracePeriod)
		{
			this.GotoRoundState(RoundState.StateEnum.Playing);
		}
	}

	private void UpdatePlayState()
	{
		// The elapsed value is compared against SecondsPerRound times 1000, so both times are in
		// milliseconds. For example, a 300-second round ends once more than 300000 have passed.
		var secondsPlayed = ServerTimeController.CurrentTime - this.TimeStateStarted;

		if (secondsPlayed > (this.SecondsPerRound * 1000f))
		{
			this.GotoRoundState(RoundState.StateEnum.Ending);
		}
	}

	private void UpdatePostPlayState()
	{
	}

	private void UpdateRoundEndState()
	{
	}

	private float secondsSinceStarted;
	private float SecondsInRoundCanStartTime;
	private float secondsPerRoundOverride = -1f;

	private GameSession GameSession { get; set; }
}
