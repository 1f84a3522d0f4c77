/*
 * Switches the client to a new game state behind a loading overlay. Execute keeps the command
 * alive, waits for the overlay's fade-in, and then passes the command as handler to GameStateData.
 * Each GoTo handler builds its target state from its data object and routes it through
 * GoToGameState. GoToGameState leaves the current state, cleans up, and either enters the new
 * state at once or parks it in ChangeToState while "EmptyScene" loads. OnLevelWasLoadedCommand
 * then picks the parked state up.
 */
using UnityEngine;
using Twitch.Client.Shared.Model;
using Twitch.Client.Shared.Signals;
using Twitch.Client.Shared.Signals.LoadingOverlay;
using strange.extensions.command.impl;

namespace Twitch.Client.Shared.Commands
{
	public class GoToGameStateCommand : Command, IGameStateDataHandler
	{
		[Inject] public IGameStateData GameStateData { get; set; }
		[Inject] public GameStateModel GameStateModel { get; set; }
		[Inject] public LoadingOverlayShowLogoSignal LoadingOverlayShowLogoSignal { get; set; }
		[Inject] public LoadingOverlayShowMapLoadingSignal LoadingOverlayShowMapLoadingSignal { get; set; }
		[Inject] public MemoryCleanupSignal MemoryCleanupSignal { get; set; }
		[Inject] public LoadingOverlayFadeInSignal LoadingOverlayFadeInSignal { get; set; }

		public GoToGameStateCommand ()
		{
		}

		/// <summary>
		/// Retain keeps the command alive past Execute until Release in OnLoadingOverlayReady. The
		/// map-loading overlay is chosen only when the current state's type is exactly
		/// MainMenuGameState; any other type, or no state, gets the logo overlay.
		/// </summary>
		public override void Execute()
		{
			Retain();
			// Subscribing before the show signal is dispatched means a fade-in that completes
			// within that dispatch is not missed.
			LoadingOverlayFadeInSignal.AddListener( OnLoadingOverlayReady );
			if ( GameStateModel.CurrentGameState != null && GameStateModel.CurrentGameState.GetType() == typeof( MainMenuGameState ) )
			{
				LoadingOverlayShowMapLoadingSignal.Dispatch();
			}
			else
			{
				LoadingOverlayShowLogoSignal.Dispatch();
			}
		}

		void OnLoadingOverlayReady()
		{
			// Unsubscribing first keeps later fade-ins from reaching this command after it is
			// released.
			LoadingOverlayFadeInSignal.RemoveListener( OnLoadingOverlayReady );
			GameStateData.GoToGameState( this );
			Release();
		}

		/// <summary>
		/// Injects the new state's dependencies before anything else touches it, then purges
		/// bundles and dispatches memory cleanup. With skipEmptySceneLoad the state is entered
		/// immediately; otherwise it waits in ChangeToState until the scene load completes.
		/// </summary>
		public void GoToGameState( GameStateBase newGameState, bool skipEmptySceneLoad = false )
		{
			injectionBinder.injector.Inject( newGameState );
			LoggingUtilities.ExternalLog( "GoToGameStateCommand::GoToGameState" );

			if ( GameStateModel.CurrentGameState != null )
			{
				GameStateModel.CurrentGameState.OnLeaveGameState();
				// Cleared before the purge so that no state counts as current during cleanup and
				// the scene load.
				GameStateModel.CurrentGameState = null;
			}
			AssetManager.PurgeBundles( true );
			MemoryCleanupSignal.Dispatch();

			if ( skipEmptySceneLoad )
			{
				GameStateModel.CurrentGameState = newGameState;
				newGameState.OnEnterGameState();
			}
			else
			{
				GameStateModel.ChangeToState = newGameState;
				Application.LoadLevel( "EmptyScene" );
			}
		}

		public void GoToGameSession( GameStateGameSessionData data )
		{
			// Friend joining is turned off for game sessions and turned back on only by
			// GoToMainMenu; other targets leave the flag unchanged.
			JoinFriendGameCommand.CanJoinFriend = false;
			AssetManager.ResetPersistantBundles();
			GameSession newGameSession = new GameSession( data.Ip, data.SessionId, data.Client, data.IsSpectator, data.Password );
			GoToGameState( newGameSession );
		}

		public void GoToLogin( GameStateLoginData data )
		{
			GoToGameState( new LoginGameState() );
		}

		public void GoToMainMenu( GameStateMainMenuData data )
		{
			JoinFriendGameCommand.CanJoinFriend = true;
			GoToGameState( new MainMenuGameState( data.GameDefinitionId ) );
		}
		
		public void GoToTempMainMenu( GameStateTempMainMenuData data )
		{
			GoToGameState( new TempMainMenuGameState() );
		}

		public void GoToAIMatch( GameStateAIMatchData data )
		{
			// Session targets (game session, AI, TdAI, gun range, tutorial) reset persistent
			// bundles first; the login, menu, lobby, editor and Steam login targets do not.
			AssetManager.ResetPersistantBundles();
			GameSession newSession = new AiGameSession( data.SelectedMap, string.Empty, data.WeaponDef, data.UseBots, 0 );
			newSession.IsOfflineSession = true;

			GoToGameState( newSession );
		}
		
		public void GoToTdAIMatch( GameStateTdAIMatchData data )
		{
			AssetManager.ResetPersistantBundles();
			// Unlike GoToAIMatch, this passes true for the bots argument instead of a value from
			// the data.
			GameSession newSession = new TdAiGameSession( data.SelectedMap, string.Empty, data.WeaponDef, true, 0 );
			newSession.IsOfflineSession = true;
			
			GoToGameState( newSession );
		}

		public void GoToGunRange( GameStateGunRangeData data )
		{
			Debug.Log( "GoToGunRange" );
			AssetManager.ResetPersistantBundles();
			GameSession newSession = new OfflineGameSession( "GunRange", LocDataManager.GetString(LocStrings.Gunrange), data.WeaponDef );
			newSession.IsOfflineSession = true;
			GoToGameState( newSession );
		}

		public void GoToTutorial( GameStateTutorialData data )
		{
			Debug.Log( "GoToTutorial" );
			AssetManager.ResetPersistantBundles();
			GameSession newSession = new OfflineGameSession( "Tutorial", LocDataManager.GetString(LocStrings.Tutorial), null );
			newSession.IsOfflineSession = true;
			GoToGameState( newSession );
		}
		
		public void GoToLobby( GameStateLobbyData data )
		{
			GoToGameState( new Lobby( data.Ip, data.SessionId ) );
		}

		public void GoToEditorSession( GameStateEditorSessionData data )
		{
			GameSession newSession = new EditorGameSession();
			newSession.IsOfflineSession = true;

			// This is the only handler that skips the empty scene, so the editor session is
			// entered immediately.
			GoToGameState( newSession, true );
		}

		public void GoToSteamLogin(GameStateSteamLoginData data)
		{
			GoToGameState(new SteamLoginGameState());
		}
	}
}
