/*
 * Builds the root StrangeIoC dependency graph for the client. It registers shared models,
 * services, signals, command chains and view–mediator pairs, most of them as cross-context
 * singletons that child contexts can inject. A second root context is caught in the constructor,
 * which destroys that context's view and sets a flag so Start returns null before anything is
 * bound. Start adds the navigation-state binding and then calls base.Start. The StartSignal
 * command sequence defined here replaces whatever the base context had bound to that signal.
 */
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.injector.api;
using Twitch.DataContracts.Web;
using Twitch.DataContracts.Profile;
using Twitch.Client.Signals.PresenceBar;
using Twitch.Client.Model;
using Twitch.Client.Shared;
using Twitch.Client.Shared.Model;
using Twitch.Client.Shared.Commands;
using Twitch.Client.Shared.Signals;
using Twitch.Client.Shared.Signals.LoadingOverlay;
using Twitch.Client.Commands.PresenceBar;
using Twitch.Client.Signals;
using Twitch.Client.Commands;
using Twitch.Client.Service;

/// <summary>
/// Requires the context view to carry a RootContextView component, because the view's own signal
/// instances are bound in BindSignalsAndCommands.
/// </summary>
public class RootContext : BaseContext
{
    /// <summary>
    /// Set only when the constructor finds another root context; Start then returns null and binds
    /// nothing.
    /// </summary>
    private bool Halt;

    /// <summary>
    /// Skips the duplicate check, so Halt stays false and this instance can start normally.
    /// </summary>
    public RootContext()
        : base()
    {

    }

    /// <summary>
    /// Context.firstContext holds the first context StrangeIoC registered. If it is a different
    /// instance, this one logs an error, sets Halt and destroys its own view's GameObject.
    /// DestroyImmediate removes the object at once rather than at the end of the frame.
    /// </summary>
    public RootContext(MonoBehaviour view, bool autoStartup)
        : base(view, autoStartup)
    {
        if (Context.firstContext != null && Context.firstContext != this)
        {
            Debug.LogError("ROOT CONTEXT ALREADY EXISTS ZOMGZZGZ");
            this.Halt = true;
            GameObject.DestroyImmediate(view.gameObject);
        }
    }

    /// <summary>
    /// Returns null for a halted duplicate, so callers that use the result must handle null.
    /// Otherwise INavState is bound to RootNavState as a singleton local to this context (no
    /// CrossContext), and this happens before base.Start so the binding already exists when the
    /// base start-up proceeds.
    /// </summary>
    public override IContext Start()
    {
        if (this.Halt == true)
        {
            return null;
        }
        this.injectionBinder.Bind<INavState>().To<RootNavState>().ToSingleton();
        return base.Start();
    }

    /// <summary>
    /// Scans for classes carrying the Implements attribute, as GameStateModel, ExitGameSignal,
    /// GoToGameStateSignal and LoadingOverlayFadeInSignal do, with Twitch.Client.Shared as the
    /// namespace list, before the base mappings run.
    /// </summary>
    protected override void mapBindings()
    {
        implicitBinder.ScanForAnnotatedClasses(new string[] { "Twitch.Client.Shared" });
        base.mapBindings();
    }

    /// <summary>
    /// Each of these ten types gets one instance, created on first injection and shared with other
    /// contexts through CrossContext. State that one context writes into an object such as
    /// HostParams is therefore seen by every context that injects it.
    /// </summary>
    protected override void BindModelsAndServices()
    {
        injectionBinder.Bind<LobbyClient>().ToSingleton().CrossContext();
        injectionBinder.Bind<CraftingMachineModel>().ToSingleton().CrossContext();
        injectionBinder.Bind<InventoryTileService>().ToSingleton().CrossContext();
        injectionBinder.Bind<AvatarPartDrops>().ToSingleton().CrossContext();
        injectionBinder.Bind<CostUtilities>().ToSingleton().CrossContext();
        injectionBinder.Bind<HostParams>().ToSingleton().CrossContext();
        injectionBinder.Bind<EnvironmentSettings>().ToSingleton().CrossContext();
        injectionBinder.Bind<HomeServerManager>().ToSingleton().CrossContext();
        injectionBinder.Bind<UITutorialModel>().ToSingleton().CrossContext();
        injectionBinder.Bind<ShopModel>().ToSingleton().CrossContext();
    }

    /// <summary>
    /// Runs the base bindings first, then adds this context's own. ToSingleton().CrossContext()
    /// gives every context the same signal object, so a dispatch in one context reaches listeners
    /// in another. A commandBinder binding attaches the command that runs on each dispatch of that
    /// signal.
    /// </summary>
    protected override void BindSignalsAndCommands()
    {
        base.BindSignalsAndCommands();

        this.injectionBinder.Bind<GameSessionStartedSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<TooltipSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<PopupSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<HostParamsLoadedSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<ClientPrefsLoadedSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<EndOfRoundLootSignal>().ToSingleton().CrossContext();

        this.injectionBinder.Bind<ChatMessageRawInputSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<SendChatMessageSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<FocusChatInputSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<AddMessageToChatLogSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<ConfigureChatLogSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<ChatLogScrimRequiredSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<WhisperTargetSignal>().ToSingleton().CrossContext();
        // The signal is already a cross-context singleton above; this line only adds the command
        // that handles each dispatch.
        this.commandBinder.Bind<SendChatMessageSignal>().To<SendChatMessageCommand>();

        this.injectionBinder.Bind<UpdateFriendsListSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<AddFriendSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<RemoveFriendSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<SpectateSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<AddToPartySignal>().ToSingleton().CrossContext();
        this.commandBinder.Bind<AddFriendSignal>().To<AddFriendCommand>();
        this.commandBinder.Bind<RemoveFriendSignal>().To<RemoveFriendCommand>();
        this.commandBinder.Bind<SpectateSignal>().To<SpectateCommand>();

        this.injectionBinder.Bind<JoinFriendGameSignal>().ToSingleton().CrossContext();


        // The six loading overlay signals are shared singletons, so a dispatch from any context
        // goes through the same signal objects.
        this.injectionBinder.Bind<LoadingOverlayBackgroundSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<LoadingOverlayHideSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<LoadingOverlayHintSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<LoadingOverlaySetDataSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<LoadingOverlayShowLogoSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<LoadingOverlayShowMapLoadingSignal>().ToSingleton().CrossContext();

        // GetComponent returns null if the context view lacks RootContextView, and the bindings
        // below would then throw, so that component is required.
        var rootContextView = this.contextView.GetComponent<RootContextView>();



        // To(instance) binds each type to the signal object the view already holds rather than to
        // a new one, so injected consumers and the view share those exact instances.
        this.injectionBinder.Bind<OnGuiSignal>().To(rootContextView.OnGuiSignal).CrossContext();
        this.injectionBinder.Bind<OnUpdateSignal>().To(rootContextView.OnUpdateSignal).CrossContext();
        this.injectionBinder.Bind<StartCoroutineSignal>().To(rootContextView.StartCoroutineSignal).CrossContext();
        this.injectionBinder.Bind<OnApplicationQuitSignal>().To(rootContextView.OnApplicationQuitSignal).CrossContext();

        // Pooled keeps UpdateCommand instances for reuse instead of constructing a new one on
        // every dispatch; MemoryCleanupCommand below is pooled the same way.
        this.commandBinder.Bind(rootContextView.OnUpdateSignal).To<UpdateCommand>().Pooled();
        // These commands are bound to the view's signal objects directly, keyed by instance rather
        // than by type.
        this.commandBinder.Bind(rootContextView.OnApplicationQuitSignal).To<OnApplicationQuitCommand>();
        this.commandBinder.Bind(rootContextView.OnApplicationFocusSignal).To<OnApplicationFocusCommand>();
        this.commandBinder.Bind(rootContextView.OnLevelWasLoadedSignal).To<OnLevelWasLoadedCommand>();
        this.commandBinder.Bind<GoToGameStateSignal>().To<GoToGameStateCommand>();

        // InSequence runs the four commands one after another in the listed order. In a StrangeIoC
        // sequence a command that fails stops the remaining ones, so UnhandledCommandCommand runs
        // only when none of the three before it ends the sequence.
        this.commandBinder.Bind<SendCommandSignal>().To<SendCommandToHomeServerCommand>().To<SendCommandToLobbyServerCommand>().To<SendCommandToGameServerCommand>().To<UnhandledCommandCommand>().InSequence();

        // Bound without CrossContext, so only injections resolved in this context get this
        // instance.
        this.injectionBinder.Bind<DispatchMatchmakeSignal>().ToSingleton();
        this.commandBinder.Bind<RequestMatchmakeSignal>().To<RequestMatchmakeCommand>();

        this.injectionBinder.Bind<SubscribeAvatarSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<SubscribeBackgroundSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<ShowItemDetailsSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<HideItemDetailsSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<RefreshItemDetailsSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<ItemDetailsDismissedSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<ShowLoadoutWeaponsSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<ShowLoadoutOverviewSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<ShowLoadoutBodyPartsSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<ShowLoadoutPwnsSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<AvatarPreviewDisplayWeaponSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<AvatarPreviewHighlightPartSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<AvatarPreviewEquipWeaponSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<AvatarPreviewPlayPwnSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<AvatarPreviewEquipPartSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<DispatchInventoryItemDefinitionsSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<DispatchLoadoutChangedSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<PwnIndexChangedSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<RepairWeaponCompletedSignal>().ToSingleton().CrossContext();
        // A command type bound as an injectable cross-context singleton rather than through
        // commandBinder, so every consumer receives the same instance.
        this.injectionBinder.Bind<WeaponTreeRequestDetailLevelDataCommand>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<WeaponTreeModel>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<ProfileUpdatedSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<IncomingMessageSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<DisplayChatLogSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<RequestInventoryItemDefinitionsSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<EquipPwnSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<EquipWeaponSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<EquipAvatarPartSignal>().ToSingleton().CrossContext();
        // Each of these four signals was bound as a cross-context singleton above; here each one
        // is given the command it triggers.
        this.commandBinder.Bind<RequestInventoryItemDefinitionsSignal>().To<RequestInventoryItemDefinitionsCommand>();
        this.commandBinder.Bind<EquipPwnSignal>().To<EquipPwnCommand>();
        this.commandBinder.Bind<EquipWeaponSignal>().To<EquipWeaponCommand>();
        this.commandBinder.Bind<EquipAvatarPartSignal>().To<EquipAvatarPartCommand>();
        this.injectionBinder.Bind<BuyWeaponSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<BuyPwnSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<BuyAvatarPartSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<BuyCrateSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<RepairWeaponSignal>().ToSingleton().CrossContext();

        this.injectionBinder.Bind<UITutorialShowTargetSignal>().ToSingleton().CrossContext();
        this.injectionBinder.Bind<UITutorialRegisterTargetSignal>().ToSingleton().CrossContext();
        this.commandBinder.Bind<UITutorialRegisterTargetSignal>().To<UITutorialRegisterTargetCommand>();

        // Unbind removes whatever command binding the base context placed on the StartSignal
        // instance, so the StartSignal sequence below replaces it instead of being added alongside
        // it.
        StartSignal startSignal = this.injectionBinder.GetInstance<StartSignal>();
        this.commandBinder.Unbind(startSignal);
        // On BaseLoginSignal, six commands run in order from InitAntiCheatCommand to
        // ContactHomeServerCommand, and a failure in one stops those after it.
        this.commandBinder.Bind<BaseLoginSignal>().To<InitAntiCheatCommand>().To<SetRegionEndpointCommand>().To<VersionCheckCommand>().To<CheckRegionCommand>().To<LoginSteamCommand>().To<ContactHomeServerCommand>().InSequence();
        // Sixteen commands run in the listed order, each starting only after the previous one
        // finishes; a retained command delays the next until it is released. Moving a command
        // changes what has already run when it starts. For example, ApplyHostParamsCommand follows
        // LoadHostParamsCommand, the filtered word and name loads follow
        // LoadResourceBundleCommand, and GameStartupCommand comes last.
        this.commandBinder.Bind<StartSignal>().To<GameInitCommand>()
                                              .To<LoadClientPrefsCommand>()
                                              .To<ParseArgumentsCommand>()
                                              .To<InitializeGameOptionsCommand>()
                                              .To<InitSteamCommand>()
                                              .To<LoadHostParamsCommand>()
                                              .To<ApplyHostParamsCommand>()
                                              .To<LoadGameDataCommand>()
                                              .To<LoadLocDataCommand>()
                                              .To<LoadResourceBundleCommand>()
                                              .To<LoadFilteredWordsCommand>()
                                              .To<LoadFilteredNamesCommand>()
                                              .To<LoadLocSoundPackCommand>()
                                              .To<StartCommand>()
                                              .To<RootContextStartCommand>()
                                              .To<GameStartupCommand>()
                                              .InSequence();


        // ContactHomeServerCommand also ends the login sequence; this binding lets it run on its
        // own signal outside that chain.
        this.commandBinder.Bind<ContactHomeServerSignal>().To<ContactHomeServerCommand>();

        this.commandBinder.Bind<MemoryCleanupSignal>().To<MemoryCleanupCommand>().Pooled();
        this.commandBinder.Bind<ExitGameSignal>().To<ExitGameCommand>();
        this.commandBinder.Bind<RestartGameSignal>().To<RestartGameCommand>();
    }

    /// <summary>
    /// Applies the base mediations first. Each view type listed here is then paired with a
    /// mediator, which StrangeIoC creates and attaches when a view of that type registers with the
    /// context.
    /// </summary>
    protected override void BindViewsAndMediators()
    {
        base.BindViewsAndMediators();

        this.mediationBinder.Bind<TooltipLayer>().To<TooltipLayerMediator>();

        this.mediationBinder.Bind<PopupLayer>().To<PopupLayerMediator>();

        this.mediationBinder.Bind<ChatLog>().To<ChatLogMediator>();
        this.mediationBinder.Bind<UITutorialDialog>().To<UITutorialDialogMediator>();
        this.mediationBinder.Bind<RepairDurabilityDialog>().To<RepairDurabilityDialogMediator>();

        this.mediationBinder.Bind<LoadingOverlay>().To<LoadingOverlayMediator>();

        this.mediationBinder.Bind<Twitch.Client.Shared.Views.AlertMessageOverlay>().To<Twitch.Client.Shared.Views.AlertMessageOverlayMediator>();
    }
}
