/*
 * Strange IoC context for a game session. It binds GameSessionNavState as the singleton INavState
 * and shares several signals as singletons. It maps signals to their commands and views to their
 * mediators, each after the base bindings. On removal it dispatches ContextRemovedSignal, which
 * runs GameSessionContextRemovedCommand.
 */
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.impl;
using strange.extensions.context.api;
using UnityEngine;
using strange.extensions.mediation.api;

public class GameSessionContext : BaseContext {

	public GameSessionContext() {
	}
	
	public GameSessionContext(MonoBehaviour view, bool autoStartup) : base(view,autoStartup) {

	}

	protected override void BindModelsAndServices(){
		base.BindModelsAndServices ();
		injectionBinder.Bind <INavState>().To<GameSessionNavState> ().ToSingleton ();		

	}

	protected override void BindSignalsAndCommands(){
		base.BindSignalsAndCommands();
		// Bound as singletons, so every injection site shares one instance and listeners added
		// anywhere hear dispatches made anywhere.
		injectionBinder.Bind<ToggleUIVisibilitySignal>().ToSingleton();
		injectionBinder.Bind<LocalPlayerKilledSignal>().ToSingleton();
		injectionBinder.Bind<AvatarPartSoldSignal>().ToSingleton();
		injectionBinder.Bind<UpdateAccountNameSignal>().ToSingleton();
		// GetBinding modifies an existing StartSignal binding instead of creating a new one,
		// adding GameSessionStartCommand to it to run in sequence.
		commandBinder.GetBinding<StartSignal>().To<GameSessionStartCommand>().InSequence();
		commandBinder.Bind<ContextRemovedSignal>().To<GameSessionContextRemovedCommand>();
		commandBinder.Bind<RequestMatchmakeSignal>().To<RequestMatchmakeCommand>();
		commandBinder.Bind<SellAvatarPartSignal>().To<SellAvatarPartCommand>();
	}

	protected override void BindViewsAndMediators(){
		mediationBinder.Bind<EndOfRoundScreen>().To<EndOfRoundScreenMediator> ();
		mediationBinder.Bind<DeathScreen>().To<DeathScreenMediator>();
		mediationBinder.Bind<DetailsPanel>().To<DetailsPanelMediator>();
		mediationBinder.Bind<Loadout>().To<LoadoutMediator>();
		mediationBinder.Bind<LoadoutWeapons>().To<LoadoutWeaponsMediator>();
		mediationBinder.Bind<UI_PauseScreen>().To<PauseScreenMediator>();
		mediationBinder.Bind<UI_InGameScoreboard>().To<ScoreboardMediator>();
		mediationBinder.Bind<UI_SettingsPanel>().To<Twitch.Client.Shared.Views.SettingsPanelMediator>();
	}
	
	public override void OnRemove()
	{
		base.OnRemove ();

		// Resolved after base.OnRemove and dispatched so that the removal command bound above
		// runs.
		ContextRemovedSignal contextRemovedSignal = injectionBinder.GetInstance<ContextRemovedSignal> ();
		contextRemovedSignal.Dispatch();
	}
}
