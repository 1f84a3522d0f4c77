/*
 * Configures the main menu scene: on start it picks the navigation state from the scene's view and
 * may queue a matchmaking request. It then runs the base start, which maps bindings and fires
 * StartSignal, and only after that dispatches the queued request. Its binding step registers
 * shared signals, command handlers, two ordered tutorial sequences and view-to-mediator pairs, and
 * on removal it announces teardown through ContextRemovedSignal.
 */
using Twitch;
using Twitch.Client.Commands.MainMenu.Tutorial;
using Twitch.Client.Model.MainMenu;
using Twitch.Client.Shared.Commands;
using Twitch.Client.Shared.Signals;
using Twitch.Client.Signals.MainMenu.Crafting;
using Twitch.Client.Signals.MainMenu.WeaponTree;
using Twitch.DataContracts.HomeServer;

public class MainMenuContext : BaseContext
{
	public MainMenuContext() : base ()
	{
	}
	
	public MainMenuContext(UnityEngine.MonoBehaviour view, bool autoStartup) : base (view, autoStartup)
	{
	}
	
	public override strange.extensions.context.api.IContext Start()
	{
		// Stays null on the normal path; only a pending game variation on the view produces a
		// request to send after startup.
		MatchmakeRequest matchmakeRequest = null;
		// contextView is the GameObject the context was created with; the view component may be
		// absent, which the next check tolerates.
		var mainMenuContextView = ((UnityEngine.GameObject)contextView).GetComponent<MainMenuContextView>();
		if (mainMenuContextView != null && mainMenuContextView.GameVariationId.HasValue)
		{
			// A pending variation sends the menu straight into the lobby navigation state;
			// INavState is bound before base.Start so the start commands and mediators resolve
			// this choice.
			injectionBinder.Bind<INavState>().To<MainMenuLobbyNavState>().ToSingleton();
			// The filter is enabled so matchmaking is limited to the chosen variation; the
			// nullable id is cast to int here, valid because HasValue was checked just above.
			matchmakeRequest = new MatchmakeRequest()
			{
				GameVariationFilterEnabled = true,
				GameVariationId = (int)mainMenuContextView.GameVariationId,
			};
			
			// Clearing the id consumes it, so a later start from the same view falls back to the
			// normal menu state instead of matchmaking again.
			mainMenuContextView.GameVariationId = null;
		}
		else
		{
			// Default navigation state when no variation is pending.
			injectionBinder.Bind<INavState>().To<Twitch.Client.Model.MainMenu.MainMenuNavState>().ToSingleton();
		}
		
		base.Start();
		
		// Dispatched after base.Start because RequestMatchmakeSignal is only bound to
		// RequestMatchmakeCommand during the binding step inside it.
		if (matchmakeRequest != null)
		{
			var requestMatchmakeSignal = injectionBinder.GetInstance<RequestMatchmakeSignal>();
			requestMatchmakeSignal.Dispatch(matchmakeRequest);
		}
		
		return this;
	}
	
	/// <summary>
	/// Nothing extra to bind; the base version is also empty.
	/// </summary>
	protected override void BindModelsAndServices() 
	{
	}
	
	protected override void BindSignalsAndCommands() 
	{
		// Must run first: it creates the StartSignal binding that GetBinding extends further down.
		base.BindSignalsAndCommands();
		
		// Signals bound as singletons through the injector have no command; every class that
		// injects one gets the same instance, so a dispatch reaches all listeners added to it.
		injectionBinder.Bind<InventoryCategoryClickedSignal>().ToSingleton();
		injectionBinder.Bind<LoadoutItemClickedSignal>().ToSingleton();
		injectionBinder.Bind<DispatchGameItemDefinitionsSignal>().ToSingleton();
		injectionBinder.Bind<WeaponTreeHighLevelDataUpdatedSignal>().ToSingleton();
		injectionBinder.Bind<WeaponPurchasedSignal>().ToSingleton();
		injectionBinder.Bind<WeaponSoldSignal>().ToSingleton();
		injectionBinder.Bind<AvatarPartSoldSignal>().ToSingleton();
		injectionBinder.Bind<WeaponTreeMidLevelDataUpdatedSignal>().ToSingleton();
		injectionBinder.Bind<UpdateWalletSignal>().ToSingleton();
		injectionBinder.Bind<UpdateAccountNameSignal>().ToSingleton();
		injectionBinder.Bind<WeaponTreeDetailLevelUpdateDataSignal>().ToSingleton();
		injectionBinder.Bind<ModEquippedSignal>().ToSingleton();
		injectionBinder.Bind<WeaponPreviewSignal>().ToSingleton();
		injectionBinder.Bind<WeaponPreviewSubscribeSignal>().ToSingleton();
		injectionBinder.Bind<WeaponPreviewHighlightPartSignal>().ToSingleton();
		injectionBinder.Bind<WeaponNodeResearchedSignal>().ToSingleton();
		injectionBinder.Bind<OnSuccessfulCraftSignal>().ToSingleton();
		injectionBinder.Bind<BindAvatarToProfileSignal>().ToSingleton();
		injectionBinder.Bind<PwnPurchasedSignal>().ToSingleton();
		injectionBinder.Bind<AvatarPartPurchasedSignal>().ToSingleton();
		injectionBinder.Bind<CratePurchasedSignal>().ToSingleton();
		injectionBinder.Bind<WeaponPreviewClearPreviewSignal>().ToSingleton();
		injectionBinder.Bind<WeaponPreviewModPreviewSignal>().ToSingleton();
		injectionBinder.Bind<CraftingForceFuseSignal>().ToSingleton();
		injectionBinder.Bind<InventorySetScrollBarSignal>().ToSingleton();
		injectionBinder.Bind<ContextRemovedSignal>().ToSingleton();
		injectionBinder.Bind<Twitch.Client.Signals.MainMenu.Crafting.ShowResultDialogSignal>().ToSingleton();
		injectionBinder.Bind<Twitch.Client.Signals.MainMenu.WeaponTree.WeaponTreeMidLevelNodesUpdatedSignal>().ToSingleton();
		injectionBinder.Bind<MainMenuCameraSignal>().ToSingleton();
		injectionBinder.Bind<RotatePreviewSignal>().ToSingleton();
		injectionBinder.Bind<RotatePreviewResetSignal>().ToSingleton();
		injectionBinder.Bind<DispatchMatchmakeSignal>().ToSingleton();

		// Each dispatch of these signals creates the paired command and runs Execute, with the
		// signal's payload available for injection.
		commandBinder.Bind<RequestMatchmakeSignal>().To<RequestMatchmakeCommand>();
		commandBinder.Bind<RequestUpdateWalletSignal>().To<RequestUpdateWalletCommand>();
		commandBinder.Bind<RequestUpdateAccountNameSignal>().To<RequestUpdateAccountNameCommand>();
		commandBinder.Bind<RequestGameItemDefinitionsSignal>().To<RequestGameItemDefinitionsCommand>();
		commandBinder.Bind<CraftBodyPartsSignal>().To<CraftBodyPartsCommand>();
		commandBinder.Bind<ShowSPModeDialogSignal>().To<ShowSPModeDialogCommand>();
		commandBinder.Bind<ShowExploreMapDialogSignal>().To<ShowExploreMapDialogCommand>();
		commandBinder.Bind<ShowCustomMapDialogSignal>().To<ShowCustomMapDialogCommand>();
		commandBinder.Bind<WeaponTreeRequestHighLevelDataSignal>().To<WeaponTreeRequestDataCommand>();
		commandBinder.Bind<WeaponTreeRequestMidLevelDataSignal>().To<WeaponTreeRequestMidLevelDataCommand>();
		commandBinder.Bind<SellWeaponSignal>().To<SellWeaponCommand>();
		commandBinder.Bind<SellAvatarPartSignal>().To<SellAvatarPartCommand>();
		commandBinder.Bind<UnlockWeaponNodeSignal>().To<UnlockWeaponNodeCommand>();
		commandBinder.Bind<ResearchWeaponNodeSignal>().To<ResearchWeaponNodeCommand>();
		commandBinder.Bind<WeaponTreeRequestDetailLevelDataSignal>().To<WeaponTreeRequestDetailLevelDataCommand>();
		commandBinder.Bind<EquipModSignal>().To<EquipModCommand>();
		commandBinder.Bind<UnequipModSignal>().To<UnequipModCommand>();
		commandBinder.Bind<BuySkinSignal>().To<BuySkinCommand>();
		commandBinder.Bind<BuyWeaponSignal>().To<BuyWeaponCommand>();
		commandBinder.Bind<BuyPwnSignal>().To<BuyPwnCommand>();
		commandBinder.Bind<BuyAvatarPartSignal>().To<BuyAvatarPartCommand>();
		commandBinder.Bind<BuyCrateSignal>().To<BuyCrateCommand>();
		commandBinder.Bind<RepairWeaponSignal>().To<RepairWeaponCommand>();
		// Binds by the instance the injector resolves rather than by type, so JoinFriendGameSignal
		// must already be resolvable when this line runs.
		commandBinder.Bind(injectionBinder.GetInstance<JoinFriendGameSignal>()).To<JoinFriendGameCommand>();
		// Extends the base StartSignal binding: StartCommand runs first, then
		// MainMenuStartCommand, and InSequence holds the second until the first is released.
		commandBinder.GetBinding<StartSignal>().To<MainMenuStartCommand>().InSequence();
		// Thirteen tutorial steps run strictly in this order on one dispatch; a step that retains
		// itself pauses the chain until it releases, so reordering these lines changes the
		// tutorial flow.
		commandBinder.Bind<UITutorialWeaponTreeSignal>().
			To<UITutorialWeaponTreeEnterCommand>().
			To<UITutorialWeaponTreeHighLevelIntroCommand>().
			To<UITutorialWeaponTreeHighLevelCategoriesCommand>().
			To<UITutorialWeaponTreeInspectWeaponCommand>().
			To<UITutorialWeaponTreeMidLevelNodesCommand>().
			To<UITutorialWeaponTreeMidLevelUnlockCommand>().
			To<UITutorialWeaponTreeMidLevelAfterUnlockCommand>().
			To<UITutorialWeaponTreeMidLevelInspectWeaponCommand>().
			To<UITutorialWeaponTreeDetailLevelIntroCommand>().
			To<UITutorialWeaponTreeDetailLevelModsCommand>().
			To<UITutorialWeaponTreeGoToLobbyCommand>().
			To<UITutorialWeaponTreeLobbyIntroCommand>().
			To<UITutorialWeaponTreeLobbyConclusionCommand>().
			InSequence();
		// Ten crafting tutorial steps chained the same way, from the intro through selecting base
		// and sacrifice parts, both charms, fusing and the result.
		commandBinder.Bind<UITutorialCraftingSignal>().
			To<UITutorialCraftingIntroCommand>().
			To<UITutorialCraftingSelectBaseCommand>().
			To<UITutorialCraftingSelectSacrificeCommand>().
			To<UITutorialCraftingCharmOneCommand>().
			To<UITutorialCraftingCharmTwoCommand>().
			To<UITutorialCraftingFreeCraftCommand>().
			To<UITutorialCraftingFuseCommand>().
			To<UITutorialCraftingResultCommand>().
			To<UITutorialCraftingSuccessCommand>().
			To<UITutorialCraftingConclusionCommand>().
			InSequence();
	}
	
	/// <summary>
	/// When a view of the left-hand type registers with this context, a mediator of the paired type
	/// is created for it and injected.
	/// </summary>
	protected override void BindViewsAndMediators() 
	{
		mediationBinder.Bind<NavBar>().To<NavBarMediator>();
		mediationBinder.Bind<Home>().To<HomeMediator>();
		mediationBinder.Bind<FriendsList>().To<FriendsListMediator>();
		mediationBinder.Bind<Shop>().To<ShopMediator>();
		mediationBinder.Bind<AvatarPreview>().To<AvatarPreviewMediator>();
		mediationBinder.Bind<WeaponPreviewNavigable>().To<WeaponPreviewNavigableMediator>();
		mediationBinder.Bind<Inventory>().To<InventoryMediator>();
		mediationBinder.Bind<MainMenuBackground>().To<MainMenuBackgroundMediator>();
		mediationBinder.Bind<MainMenuSceneSetupView>().To<MainMenuSceneSetupMediator>();
		mediationBinder.Bind<Loadout>().To<LoadoutMediator>();
		mediationBinder.Bind<LoadoutWeapons>().To<LoadoutWeaponsMediator>();
		mediationBinder.Bind<LoadoutBodyParts>().To<LoadoutBodyPartsMediator>();
		mediationBinder.Bind<LoadoutOverview>().To<LoadoutOverviewMediator>();
		mediationBinder.Bind<LoadoutPwns>().To<LoadoutPwnsMediator>();
		mediationBinder.Bind<WeaponTree>().To<WeaponTreeMediator>();
		mediationBinder.Bind<WeaponTreeHighLevel>().To<WeaponTreeHighLevelMediator>();
		mediationBinder.Bind<WeaponTreeMidLevel>().To<WeaponTreeMidLevelMediator>();
		mediationBinder.Bind<WeaponTreeDetailLevel>().To<WeaponTreeDetailLevelMediator>();
		mediationBinder.Bind<DetailsPanel>().To<DetailsPanelMediator>();
		mediationBinder.Bind<CustomGameDialog>().To<CustomGameDialogMediator>();
		mediationBinder.Bind<SPModeDialog>().To<SPModeDialogMediator>();
		mediationBinder.Bind<ExploreMapDialog>().To<ExploreMapDialogMediator>();
		mediationBinder.Bind<CustomMapDialog>().To<CustomMapDialogMediator>();
		mediationBinder.Bind<Crafting>().To<CraftingMediator>();
		mediationBinder.Bind<CraftingMachine>().To<CraftingMachineMediator>();
		mediationBinder.Bind<CraftingResultDialog>().To<CraftingResultDialogMediator>();
		mediationBinder.Bind<LobbyView>().To<LobbyMediator>();
		mediationBinder.Bind<Profile>().To<ProfileMediator>();
		mediationBinder.Bind<Skills>().To<SkillsMediator>();
		mediationBinder.Bind<UI_PlayerBoosters>().To<NavBarBoostersMediator>();
		mediationBinder.Bind<UI_SettingsPanel>().To<Twitch.Client.Shared.Views.SettingsPanelMediator>();
	}
	
	/// <summary>
	/// Dispatched before base.OnRemove so listeners still receive it while the context and its
	/// singleton signal are alive.
	/// </summary>
	override public void OnRemove()
	{
		var removedSignal = injectionBinder.GetInstance<ContextRemovedSignal>();
		removedSignal.Dispatch();
		
		base.OnRemove();
	}
}
