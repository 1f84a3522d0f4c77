/*
 * Drives the lobby screen from lobby client signals, wiring every signal and button in OnRegister
 * and unhooking the same set in OnRemove before disconnecting. The top-right timer text has two
 * writers: FeedbackCounter counts seconds up from zero, and DecrementTimer, started by the
 * capacity, map-vote and match-start handlers, stops that counter and counts down to EndTime,
 * rescheduling itself each second through Wait. Restart sets resetTimer so a running countdown
 * ends on its next tick. The two tabs share SelectedButton, and ToggleLobbyTeams derives the team
 * list's visibility from WaitingForPlayers and MatchDetailsHidden.
 */
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.GameServer;
using System;
using System.Collections.Generic;
using System.Collections;
using strange.extensions.mediation.impl;
using UnityEngine;

public partial class LobbyMediator : Mediator
{
	/// <summary>
	/// True while a DecrementTimer chain has a Wait queued; Restart copies it into resetTimer so
	/// only a live countdown is cut short.
	/// </summary>
	private bool timerChainPending;

	public LobbyMediator ()
	{
		// Starts in the waiting state, so ToggleLobbyTeams shows the team list until a map vote
		// begins.
		WaitingForPlayers = true;
		// Starting empty means the first Steam update with any non-empty name is forwarded to the
		// lobby client.
		userLastSteamName = string.Empty;
		MatchDetailsHideX = -2000f;
	}

	public override void OnRegister ()
	{
		UIEventListener.Get( view.QuitButton ).onClick += OnQuit;
		UIEventListener.Get( view.MatchDetailsButton.gameObject ).onClick += OnMatchDetails;
		UIEventListener.Get( view.WeaponLoadoutButton.gameObject ).onClick += OnWeaponLoadout;

		// The quit button stays hidden until OnLobbyDataUpdated sees a chosen game variation.
		NGUITools.SetActive( view.QuitButton, false );
		
		PinChatLog();

		view.TopRightText.text = "Looking For\nLobbies";

		// Top Right Timer should be inactive
		view.TopRightText2.text = string.Empty;

        // Every listener added in this method has a matching RemoveListener in OnRemove; a new one
        // needs its removal there too, or it stays registered on LobbyClient after this mediator
        // is removed.
        LobbyClient.LobbyUpdatedSignal.AddListener( OnLobbyDataUpdated );
        LobbyClient.LobbyTeamAssignmentSignal.AddListener( view.LobbyTeams.AssignToTeam );
        LobbyClient.LobbyMapVoteStarted.AddListener( StartMapVote );
		LobbyClient.LobbyMapVoteStarted.AddListener( view.MapVote.StartMapVote );
        LobbyClient.LobbyMapVote.AddListener( view.MapVote.Vote );
        LobbyClient.LobbyMapVoteEnded.AddListener( view.MapVote.MapSelected );
        LobbyClient.LobbyMapVoteEnded.AddListener( MapSelected );
        LobbyClient.PeerJoinedLobbySignal.AddListener( view.WaitingForPlayers.AddPlayer );
        LobbyClient.PeerJoinedLobbySignal.AddListener( view.LobbyTeams.AssignToTeam );
        LobbyClient.PeerLeftLobbySignal.AddListener( view.WaitingForPlayers.RemovePlayer );
        LobbyClient.PeerLeftLobbySignal.AddListener( view.LobbyTeams.RemovePlayer );
        LobbyClient.StartingMatchSignal.AddListener( view.MapVote.StartingMatch );
        LobbyClient.StartingMatchSignal.AddListener( StartingMatch );
        LobbyClient.LobbyUpdateTeamsSignal.AddListener( ShowLobbyTeams );
		LobbyClient.LobbyRestartingSignal.AddListener( view.MapVote.ResetMapVote );
		LobbyClient.LobbyRestartingSignal.AddListener( Restart );
        LobbyClient.WaitingForCapacitySignal.AddListener( WaitingForCapacity );
        LobbyClient.LobbyChangeSessionSignal.AddListener( view.WaitingForPlayers.Clear );
        LobbyClient.LobbyChangeSessionSignal.AddListener( view.LobbyTeams.Hide );
        view.MapVote.MapVoteSignal.AddListener( LobbyClient.VoteForMap );

		// Marks Match Details as the selected tab, so a first click on it does nothing while
		// Weapon Loadout works.
		ChangeSelectedButton( view.MatchDetailsButton );
		MapVoteVisibility( false );
		view.LobbyTeams.Hide();
		view.WaitingForPlayers.Clear();
		SingletonBehaviour<SteamManager>.Instance.OnUserUpdatedEvent.AddListener( OnSteamUserDataUpdated );
		LobbyClient.onUserAccountNameUpdated.AddListener( OnUserAccountNameUpdated );

		NGUITools.SetEnabled( view.TopRightText2, true );
	    int counter = 0;
	    // Counts elapsed seconds in TopRightText2 as feedback while no countdown exists; the first
	    // DecrementTimer call stops it.
	    feedbackCoroutine = StartCoroutine(FeedbackCounter(counter));
	}

	private void OnSteamUserDataUpdated( SteamManager.SteamFriendUserInfo userData )
	{
		// Forwards only real name changes, so repeated Steam user updates with the same name cause
		// no account update.
		if ( userData.Username != userLastSteamName )
		{
			userLastSteamName = userData.Username;
			LobbyClient.UpdateAccountName( userLastSteamName );
		}
	}

	private void OnUserAccountNameUpdated( Guid accountId, string newAccountName )
	{
		// LobbyTeams ignores account ids it has no row for.
		view.WaitingForPlayers.UpdatePlayerName( accountId, newAccountName );
		view.LobbyTeams.UpdatePlayerName( accountId, newAccountName );
	}

	private void PinChatLog()
	{
		// Pins the chat as a sticky Match-channel log beside the lobby; OnRemove, OnQuit and
		// HideMatchDetails undo this with a non-sticky config.
		ChatLogConfig chatLogConfig = new ChatLogConfig();
		chatLogConfig.IsSticky = true;
		chatLogConfig.VerticalExtent = 0.716f;
		chatLogConfig.ActiveChannel = ChatMessageChannel.Match;
		chatLogConfig.WidthInPixels = 290.0f;
		ConfigureChatLogSignal.Dispatch( chatLogConfig );

		DisplayChatLogSignal.Dispatch( true );
	}

	public override void OnRemove ()
	{
		if ( view != null )
		{
			if ( view.QuitButton != null )
			{
				UIEventListener.Get( view.QuitButton ).onClick -= OnQuit;
			}
			if ( view.MatchDetailsButton != null )
			{
				UIEventListener.Get( view.MatchDetailsButton.gameObject ).onClick -= OnMatchDetails;
			}
			if ( view.WeaponLoadoutButton != null )
			{
				UIEventListener.Get( view.WeaponLoadoutButton.gameObject ).onClick -= OnWeaponLoadout;
			}

			if ( LobbyClient != null )
			{
	            LobbyClient.LobbyUpdatedSignal.RemoveListener( OnLobbyDataUpdated );
	            LobbyClient.LobbyTeamAssignmentSignal.RemoveListener( view.LobbyTeams.AssignToTeam );
	            LobbyClient.LobbyMapVoteStarted.RemoveListener( StartMapVote );
				LobbyClient.LobbyMapVoteStarted.RemoveListener( view.MapVote.StartMapVote );
	            LobbyClient.LobbyMapVote.RemoveListener( view.MapVote.Vote );
	            LobbyClient.LobbyMapVoteEnded.RemoveListener( view.MapVote.MapSelected );
    	        LobbyClient.LobbyMapVoteEnded.RemoveListener( MapSelected );
    	        LobbyClient.PeerJoinedLobbySignal.RemoveListener( view.WaitingForPlayers.AddPlayer );
    	        LobbyClient.PeerJoinedLobbySignal.RemoveListener( view.LobbyTeams.AssignToTeam );
    	        LobbyClient.PeerLeftLobbySignal.RemoveListener( view.WaitingForPlayers.RemovePlayer );
    	        LobbyClient.PeerLeftLobbySignal.RemoveListener( view.LobbyTeams.RemovePlayer );
    	        view.MapVote.MapVoteSignal.RemoveListener( LobbyClient.VoteForMap );
				LobbyClient.LobbyUpdateTeamsSignal.RemoveListener( ShowLobbyTeams );
        		LobbyClient.LobbyRestartingSignal.RemoveListener( view.MapVote.ResetMapVote );
				LobbyClient.LobbyRestartingSignal.RemoveListener( Restart );
                LobbyClient.WaitingForCapacitySignal.RemoveListener( WaitingForCapacity );
                LobbyClient.LobbyChangeSessionSignal.RemoveListener( view.WaitingForPlayers.Clear );
                LobbyClient.LobbyChangeSessionSignal.RemoveListener( view.LobbyTeams.Hide );
				LobbyClient.StartingMatchSignal.RemoveListener( view.MapVote.StartingMatch );
        		LobbyClient.StartingMatchSignal.RemoveListener( StartingMatch );
				SingletonBehaviour<SteamManager>.Instance.OnUserUpdatedEvent.RemoveListener( OnSteamUserDataUpdated );
				LobbyClient.onUserAccountNameUpdated.RemoveListener( OnUserAccountNameUpdated );

	            // Disconnect comes after every listener is removed, so no lobby signal raised
	            // during disconnect reaches this mediator.
	            LobbyClient.Disconnect();
			}
	
			ChatLogConfig chatLogConfig = new ChatLogConfig();
			chatLogConfig.IsSticky = false;
			ConfigureChatLogSignal.Dispatch( chatLogConfig );

		    // Stops the count-up coroutine so it can't write to the view after removal.
		    TurnOffFeedbackCounter();
		}
	}

    private void WaitingForCapacity( float secondsToWait )
    {
		view.TopRightText.text = LocDataManager.GetString( LocStrings.LobbyPleaseVoteForMap );

		// Start the timer
		EndTime = Time.time + secondsToWait;

		NGUITools.SetEnabled( view.TopRightText2, true );
		DecrementTimer();
    }

	/// <summary>
	/// One link of the countdown chain: waits a second, then lets DecrementTimer decide whether to
	/// schedule the next.
	/// </summary>
	private IEnumerator Wait()
    {
        yield return new WaitForSeconds(1);
        DecrementTimer();
    }

    /// <summary>
    /// Counts up from the given value once a second, showing elapsed time, and ends by itself after
    /// 10000 seconds if never stopped.
    /// </summary>
    private IEnumerator FeedbackCounter(int counter)
    {
	    while (counter < 10000)
	    {
		    yield return new WaitForSeconds(1);
		    counter++;
		    view.TopRightText2.text = ClientStringUtilities.SecondsToTimeString(counter);
	    }
    }

    private void TurnOffFeedbackCounter()
    {
	    if (feedbackCoroutine != null)
	    {
		    StopCoroutine(feedbackCoroutine);
		    feedbackCoroutine = null;
	    }
    }

    private void DecrementTimer()
    {
		// Stopping the count-up first keeps the two coroutines from overwriting the same label.
		TurnOffFeedbackCounter();
		
	    float timeRemainingInS = EndTime - Time.time;

	    // Reschedules while more than one second remains. With EndTime 130, a call at 128.5 shows
	    // 1.5 seconds and waits; the call at about 129.5 finds 0.5 left and shows 0:00, ending the
	    // chain.
	    if (timeRemainingInS > 1 && !resetTimer)
		{
			if ( view.TopRightText2 != null )
			{
				view.TopRightText2.text = ClientStringUtilities.SecondsToTimeString( timeRemainingInS );
			}
			if ( view.MapVote.TimerText != null )
			{
				view.MapVote.TimerText.text = ClientStringUtilities.SecondsToTimeString( timeRemainingInS );
			}

			timerChainPending = true;
			StartCoroutine(Wait());
		}
		else
		{
			if ( view.TopRightText2 != null )
			{
				view.TopRightText2.text = "0:00";
			}
			if ( view.MapVote.TimerText != null )
			{
				view.MapVote.TimerText.text = "0:00";
			}
			// Clearing both flags here means a reset only ends the one chain that was pending when
			// Restart ran.
			resetTimer = false;
			timerChainPending = false;
		}
    }

	public void StartingMatch( float startTime )
    {
		// startTime is an absolute Time.time value, used directly as EndTime, unlike the relative
		// seconds WaitingForCapacity receives.
		EndTime = startTime;

		// Timer should be enabled when we are about to start the match
		if ( view.TopRightText2 != null )
		{
			NGUITools.SetEnabled( view.TopRightText2, true );
		}

		DecrementTimer();
    }

    private void OnLobbyDataUpdated( LobbyData data )
    {
        // Reset on every update so the game type string only holds a name when the variation is
        // found and the client is connected.
        LobbyClient.gameTypeString = "<unknown>";

        if ( data.ChosenGameVariation != null )
        {
			NGUITools.SetActive( view.QuitButton, true );
			view.TopRightText.text = LocDataManager.GetString( LocStrings.LobbyGameMode );

			GameVariationDefinition var;
			if ( GlobalGameData.Data.GameVariationsByID.TryGetValue( data.ChosenGameVariation.Value, out var ) )
			{
				if ( LobbyClient.IsConnected )
				{
					LobbyClient.gameTypeString = var.DisplayName;
					LobbyClient.maxPlayerCount = var.MaxPlayers;
					LobbyClient.UpdateSteamRichPresence();
				}

				view.SubtitleText.text = var.DisplayName;
                // Capacity is two teams of the minimum team size: MinPlayersOnTeam 4 gives 8.
                view.WaitingForPlayers.UpdateCapacity( ( var.MinPlayersOnTeam * 2 ) );
			}
			// ShowLobbyTeams sets this flag when it couldn't resolve the variation; a later update
			// that has one rebuilds the team list here.
			if ( waitingtoShowLobbyTeams )
			{
				ShowLobbyTeams( data );
			}
        }
        else
        {
			NGUITools.SetActive( view.QuitButton, false );
			view.TopRightText.text = "Looking For\\n a Lobby";
        }
    }

    private void Restart()
    {
        // Returns to the waiting state, so the next ToggleLobbyTeams call shows the team list
        // whatever the details tab does.
        WaitingForPlayers = true;
        NGUITools.SetActive( view.WaitingForPlayers, true );
        NGUITools.SetEnabled( view.TopRightText2, false );
        // When a countdown is running, makes its next DecrementTimer tick end it and show 0:00
        // instead of rescheduling itself.
        resetTimer = timerChainPending;
        MapVoteVisibility( false );
		view.WaitingForPlayers.Refresh();
    }

	private void MapVoteVisibility( bool show )
	{
		NGUITools.SetActive( view.MapVote, show );
	}

	private void StartMapVote( List<string> maps, float voteEndTime )
	{
		NGUITools.SetActive( view.WaitingForPlayers, false );
		WaitingForPlayers = false;

		MapVoteVisibility( true );

		// Get the localized "please vote for map" text
		view.TopRightText.text = LocDataManager.GetString( LocStrings.LobbyPleaseVoteForMap );

		// voteEndTime is absolute like StartingMatch's startTime; having left the waiting state,
		// the team list now shows only while Match Details is hidden.
		EndTime = voteEndTime;
		NGUITools.SetEnabled( view.TopRightText2, true );

		DecrementTimer();
	}

	private void ShowLobbyTeams(LobbyData data)
	{
        GameVariationDefinition var = null;
        if ( data.ChosenGameVariation != null && GlobalGameData.Data.GameVariationsByID.TryGetValue( data.ChosenGameVariation.Value, out var ) )
        {
			// Every game type other than FFA is laid out as two teams.
			bool isTeams = !var.GameType.Equals( GameTypes.FFA );
			view.LobbyTeams.UpdateData( data, isTeams );
        }
        else
        {
			// Defers the team list until OnLobbyDataUpdated can resolve the variation;
			// ChosenGameVariation may itself be null here.
			waitingtoShowLobbyTeams = true;
			Debug.LogWarning( "Game Variation Definition not found in lobby for id: " + data.ChosenGameVariation );
        }
	}
	
    private void MapSelected( string mapId )
    {
		// Get the localized "match is beginning" text
		view.TopRightText.text = LocDataManager.GetString( LocStrings.LobbyMatchIsBeginning );
    }

    public void OnQuit( GameObject obj )
    {
        LobbyClient.Disconnect();

		NavigationSignal.Dispatch( NavigableType.NavBar, true );

        // go back to Home
        NavigationSignal.Dispatch( NavigableType.Home, true );

        // hide Lobby
        view.IsVisible = false;
        NavigationSignal.Dispatch( NavigableType.Lobby, false );

		ChatLogConfig chatLogConfig = new ChatLogConfig();
		chatLogConfig.IsSticky = false;
		ConfigureChatLogSignal.Dispatch( chatLogConfig );
		DisplayChatLogSignal.Dispatch( false );
    }

    void Update()
    {
        if ( LobbyClient != null )
        {
            LobbyClient.Update();
        }
    }

    // handle tab clicks
    private void OnMatchDetails( GameObject go )
    {
		// Match Details always clears the weapon loadout, if there is one.
        UIButton btn = go.GetComponent<UIButton>();
        // ChangeSelectedButton is false when this tab is already selected, so repeat clicks
        // neither destroy nor rebuild anything.
        if ( btn != null && ChangeSelectedButton( btn ) )
		{
			if ( view.Loadout != null )
			{
				NGUITools.SetActive( view.Loadout.gameObject, false );
				// Destroys the loadout OnWeaponLoadout created and nulls the reference so the next
				// loadout click builds a fresh one.
				GameObject.Destroy( view.Loadout.gameObject );
				view.Loadout = null;
			}

			ShowMatchDetails();
        }
    }

	private void HideMatchDetails()
	{
		NGUITools.SetActive( view.MatchDetails, false );

		// With details hidden, the team list is shown whatever the waiting state.
		MatchDetailsHidden = true;
		ToggleLobbyTeams();

		ChatLogConfig chatLogConfig = new ChatLogConfig();
		chatLogConfig.IsSticky = false;
		ConfigureChatLogSignal.Dispatch( chatLogConfig );
		DisplayChatLogSignal.Dispatch( false );
		SessionUIRoot.Instance.Chat.HideChat();
	}

	private void ShowMatchDetails()
	{
		NGUITools.SetActive( view.MatchDetails, true );

		MatchDetailsHidden = false;
		ToggleLobbyTeams();

		PinChatLog();
		SessionUIRoot.Instance.Chat.ShowChat( true, ChatMessageChannel.Match );
	}

	private void ToggleLobbyTeams()
	{
		// Visible while waiting for players or while details are hidden; during a map vote with
		// details open it is hidden.
		NGUITools.SetActive( view.LobbyTeams, ( WaitingForPlayers || MatchDetailsHidden ) );
	}

	// handle tab clicks
    private void OnWeaponLoadout( GameObject go )
    {
        UIButton btn = go.GetComponent<UIButton>();
        if ( btn != null && ChangeSelectedButton( btn ) )
		{
			HideMatchDetails();

			// Builds a fresh loadout each time this tab is entered; only OnMatchDetails destroys
			// it, and the selected-tab check stops a second one being made before that.
			view.Loadout = GameObjectUtilities.CreatePrefab<Loadout>( EnumUtilities.GetAttribute<NavigablePath>( NavigableType.Loadout ).PrefabPath, view.transform );
			view.Loadout.WeaponsOnly( true );
			view.Loadout.AttemptRegister();

			ShowLoadoutWeaponsSignal.Dispatch( true, null );
        }
    }

	/// <summary>
	/// Tab selection: the selected button is disabled so it can't be clicked again, and the
	/// previously selected one is re-enabled. Returns false when btn is already selected.
	/// </summary>
	private bool ChangeSelectedButton( UIButton btn )
	{
		bool buttonChanged = ( SelectedButton != btn );

		if ( buttonChanged )
		{
			if ( SelectedButton != null )
			{
				SelectedButton.isEnabled = true;
			}

			SelectedButton = btn;
			SelectedButton.isEnabled = false;
		}

		return buttonChanged;
	}
}
