/*
 * Makes sure core singletons exist, then picks the next game state from the loaded scene name. The
 * three named scenes lead to Steam login and a Release. Any other scene gets fake account data and
 * an editor session state, and the command is cancelled.
 */
using Twitch.Client.Shared.Signals;
using strange.extensions.command.impl;
using UnityEngine;
using Twitch.Client.Shared.Model;

public class GameStartupCommand : Command
{
	#region Properties

	[Inject]
	public GoToGameStateSignal GoToGameStateSignal { get; set; }

	#endregion

	#region Public Methods

	public override void Execute()
	{
		Retain();

		PrefabSingletonBehaviour<SessionUIRoot>.AssertInstance();
		HitFXSystem.GetSingleton();
		SingletonBehaviour<MasterMixerManager>.AssertInstance();

		if (Application.loadedLevelName == "MainMenuScene" || Application.loadedLevelName == "EmptyScene" || Application.loadedLevelName == "LogoMovieScene")
		{
			GoToGameStateSignal.Dispatch(new GameStateSteamLoginData());
			Release();
		}
		else
		{
			CredentialsManager.InitializeFakeAccountData();
			GoToGameStateSignal.Dispatch(new GameStateEditorSessionData());
			// Cancel instead of Release, so the command ends without completing.
			Cancel();
		}
	}

	#endregion
}
