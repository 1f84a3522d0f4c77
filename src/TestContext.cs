/*
 * Sets up the dependency-injection context for a bot-bundle test scene, built on StrangeIoC. The
 * constructor refuses to become a second root context, and Start then skips all setup. When
 * startup goes ahead, mapBindings makes implicit bindings and hands off to the base class, and the
 * overrides below register shared models, services and signals and map signals to commands. It
 * finishes by replacing the StartSignal command chain with an ordered load-and-apply startup
 * sequence.
 */
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.api;
using strange.extensions.command.api;
using UnityEngine;
using Twitch.Client.Signals;
using Twitch.Client.Signals.PresenceBar;
using Twitch.Client.Shared;
using Twitch.Client.Shared.Commands;
using Twitch.Client.Shared.Signals;
using Twitch.Client.Shared.Signals.LoadingOverlay;
using Twitch.DataContracts;
using Twitch.DataContracts.Web;


public class TestContext : BaseContext
{

    /// <summary>
    /// Set only by the constructor when another root context already exists; Start checks it so a
    /// rejected context never binds or launches.
    /// </summary>
    private bool Halt;

    public TestContext() : base()
    {
    }

    /// <summary>
    /// The base constructor runs first, so the check below sees a firstContext already set by
    /// whichever context was built earliest.
    /// </summary>
    public TestContext (MonoBehaviour view, bool autoStartup) : base (view, autoStartup)
    {
        // Another live root context means this one is a duplicate. It logs, marks itself halted
        // and destroys its own view object at once.
        if (firstContext != null && firstContext != this)
        {
            Debug.LogError ("ROOT CONTEXT ALREADY EXISTS ZOMGZZGZ");
            Halt = true;
            UnityEngine.Object.DestroyImmediate (view.gameObject);
        }
    }

    /// <summary>
    /// Returns null for a halted context instead of running any startup.
    /// </summary>
    public override IContext Start()
    {
        if (Halt)
        {
            return null;
        }
        // Bound before base.Start so the navigation state exists before any startup step the base
        // class runs. As a singleton, every consumer in this context shares one RootNavState.
        injectionBinder.Bind<INavState>().To<RootNavState>().ToSingleton();
        return base.Start();
    }

    protected override void mapBindings()
    {
        // Only this one assembly is scanned for annotated classes. These implicit bindings are
        // made before base.mapBindings, so explicit bindings come after them.
        string[] AssmebliesToImplicitBind = new string[1] { "Twitch.Client.Shared" };
        implicitBinder.ScanForAnnotatedClasses(AssmebliesToImplicitBind);
        base.mapBindings();
    }
    protected override void BindModelsAndServices()
    {
        // Each model and service is a singleton marked CrossContext, so other contexts injecting
        // the same type receive this same instance.
        injectionBinder.Bind<LobbyClient>().ToSingleton().CrossContext();
        injectionBinder.Bind<CraftingMachineModel>().ToSingleton().CrossContext();
        injectionBinder.Bind<Twitch.Client.Service.InventoryTileService>().ToSingleton().CrossContext();
        injectionBinder.Bind<AvatarPartDrops>().ToSingleton().CrossContext();
        injectionBinder.Bind<CostUtilities>().ToSingleton().CrossContext();
        injectionBinder.Bind<HostParams>().ToSingleton().CrossContext();
        injectionBinder.Bind<Twitch.DataContracts.Web.EnvironmentSettings>().ToSingleton().CrossContext();
        injectionBinder.Bind<HomeServerManager>().ToSingleton().CrossContext();
        injectionBinder.Bind<UITutorialModel>().ToSingleton().CrossContext();
        injectionBinder.Bind<ShopModel>().ToSingleton().CrossContext();
        injectionBinder.Bind<ShowPresenceBarSignal>().ToSingleton().CrossContext();
    }
    protected override void BindSignalsAndCommands()
    {
        // The base bindings are made first. This is what lets the StartSignal binding further down
        // be unbound and replaced.
        base.BindSignalsAndCommands();

        injectionBinder.Bind<GameSessionStartedSignal>().ToSingleton().CrossContext();

        injectionBinder.Bind<TooltipSignal>().ToSingleton().CrossContext();

        injectionBinder.Bind<PopupSignal>().ToSingleton().CrossContext();

        injectionBinder.Bind<HostParamsLoadedSignal>().ToSingleton().CrossContext();

        injectionBinder.Bind<ClientPrefsLoadedSignal>().ToSingleton().CrossContext();

        injectionBinder.Bind<ChatMessageRawInputSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<SendChatMessageSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<FocusChatInputSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<AddMessageToChatLogSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<ConfigureChatLogSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<EnablePresenceBarChatSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<ChatLogScrimRequiredSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<WhisperTargetSignal>().ToSingleton().CrossContext();
        // A signal needs both bindings to be injectable and to trigger a command. Here the
        // singleton is what gets injected, and the command binding makes each dispatch of it run
        // SendChatMessageCommand.
        commandBinder.Bind<SendChatMessageSignal>().To<Twitch.Client.Commands.SendChatMessageCommand>();

        injectionBinder.Bind<UpdateFriendsListSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<AddFriendSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<RemoveFriendSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<SpectateSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<AddToPartySignal>().ToSingleton().CrossContext();

        // Only these three presence-bar signals get commands here; the other friend and party
        // signals above are bound for injection alone.
        commandBinder.Bind<AddFriendSignal>().To<Twitch.Client.Commands.PresenceBar.AddFriendCommand>();
        commandBinder.Bind<RemoveFriendSignal>().To<Twitch.Client.Commands.PresenceBar.RemoveFriendCommand>();
        commandBinder.Bind<SpectateSignal>().To<Twitch.Client.Commands.SpectateCommand>();

        injectionBinder.Bind<JoinFriendGameSignal>().ToSingleton().CrossContext();


        injectionBinder.Bind<LoadingOverlayBackgroundSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<LoadingOverlayHideSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<LoadingOverlayHintSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<LoadingOverlaySetDataSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<LoadingOverlayShowLogoSignal>().ToSingleton().CrossContext();

        // Requires the context view to be a GameObject carrying a BotBundleTester. Without one,
        // the lines below fail on a null reference.
        BotBundleTester BotBundleView = (contextView as GameObject).GetComponent<BotBundleTester>();
        // To(instance) binds the view's own signal objects rather than new ones. Anything
        // injecting OnUpdateSignal, StartCoroutineSignal or OnApplicationQuitSignal therefore
        // shares the objects the view dispatches.
        injectionBinder.Bind<OnUpdateSignal>().To(BotBundleView.OnUpdateSignal).CrossContext();
        injectionBinder.Bind<StartCoroutineSignal>().To(BotBundleView.StartCoroutineSignal).CrossContext();
        injectionBinder.Bind<OnApplicationQuitSignal>().To(BotBundleView.OnApplicationQuitSignal).CrossContext();
        // Pooled reuses UpdateCommand instances instead of creating one on every update dispatch.
        commandBinder.Bind(BotBundleView.OnUpdateSignal).To<UpdateCommand>().Pooled();
        commandBinder.Bind(BotBundleView.OnApplicationQuitSignal).To<OnApplicationQuitCommand>();
        commandBinder.Bind(BotBundleView.OnApplicationFocusSignal).To<OnApplicationFocusCommand>();
        commandBinder.Bind(BotBundleView.OnLevelWasLoadedSignal).To<OnLevelWasLoadedCommand>();
        commandBinder.Bind<GoToGameStateSignal>().To<GoToGameStateCommand>();
        // InSequence runs these five commands in the listed order, each starting only after the
        // previous one finishes. A command that fails stops the rest, so UnhandledCommandCommand
        // runs only if the four before it all complete.
        commandBinder.Bind<SendCommandSignal>()
            .To<SendCommandToClientCommand>()
            .To<SendCommandToHomeServerCommand>()
            .To<SendCommandToLobbyServerCommand>()
            .To<SendCommandToGameServerCommand>()
            .To<UnhandledCommandCommand>().InSequence();

        // Not CrossContext, so this matchmaking dispatch signal is visible only inside this
        // context.
        injectionBinder.Bind<DispatchMatchmakeSignal>().ToSingleton();
        commandBinder.Bind<RequestMatchmakeSignal>().To<RequestMatchmakeCommand>();

        injectionBinder.Bind<SubscribeAvatarSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<ShowItemDetailsSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<HideItemDetailsSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<RefreshItemDetailsSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<ItemDetailsDismissedSignal>().ToSingleton().CrossContext();

        injectionBinder.Bind<ShowLoadoutWeaponsSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<ShowLoadoutOverviewSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<ShowLoadoutBodyPartsSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<ShowLoadoutPwnsSignal>().ToSingleton().CrossContext();

        injectionBinder.Bind<AvatarPreviewDisplayWeaponSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<AvatarPreviewHighlightPartSignal>().ToSingleton().CrossContext();

        injectionBinder.Bind<AvatarPreviewEquipWeaponSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<AvatarPreviewPlayPwnSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<AvatarPreviewEquipPartSignal>().ToSingleton().CrossContext();

        injectionBinder.Bind<DispatchInventoryItemDefinitionsSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<DispatchLoadoutChangedSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<PwnIndexChangedSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<RepairWeaponCompletedSignal>().ToSingleton().CrossContext();

        // The command type is bound as an injectable singleton, not to a signal, so nothing here
        // triggers it through the command binder.
        injectionBinder.Bind<WeaponTreeRequestDetailLevelDataCommand>().ToSingleton().CrossContext();
        injectionBinder.Bind<WeaponTreeModel>().ToSingleton().CrossContext();

        injectionBinder.Bind<ProfileUpdatedSignal>().ToSingleton().CrossContext();

        injectionBinder.Bind<IncomingMessageSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<DisplayChatLogSignal>().ToSingleton().CrossContext();

        injectionBinder.Bind<RequestInventoryItemDefinitionsSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<EquipPwnSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<EquipWeaponSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<EquipAvatarPartSignal>().ToSingleton().CrossContext();
        commandBinder.Bind<RequestInventoryItemDefinitionsSignal>().To<RequestInventoryItemDefinitionsCommand>();
        commandBinder.Bind<EquipPwnSignal>().To<EquipPwnCommand>();
        commandBinder.Bind<EquipWeaponSignal>().To<EquipWeaponCommand>();
        commandBinder.Bind<EquipAvatarPartSignal>().To<EquipAvatarPartCommand>();

        injectionBinder.Bind<BuyWeaponSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<BuyPwnSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<BuyAvatarPartSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<BuyCrateSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<RepairWeaponSignal>().ToSingleton().CrossContext();

        injectionBinder.Bind<UITutorialShowTargetSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<UITutorialRegisterTargetSignal>().ToSingleton().CrossContext();
        commandBinder.Bind<UITutorialRegisterTargetSignal>().To<UITutorialRegisterTargetCommand>();

        // Binding StartSignal again would add commands to whatever the base class attached.
        // Unbinding by that instance first makes the chain below replace it.
        var unbindSignal = injectionBinder.GetInstance<StartSignal>();
        commandBinder.Unbind(unbindSignal);

        // The order is load-bearing. Each Load step comes before its matching Apply step, for
        // example LoadHostParams then ApplyHostParams. Host params and environment settings are
        // applied before the asset manifest, game data and localization bundles load. InSequence
        // waits for each command to finish before starting the next.
        commandBinder.Bind<StartSignal>()
            .To<GameInitCommand>()
            .To<LoadClientPrefsCommand>()
            .To<InitializeGameOptionsCommand>()
            .To<LoadHostParamsCommand>()
            .To<ApplyHostParamsCommand>()
            .To<LaunchPartnerToolsCommand>()
            .To<LoadEnvironmentSettingsCommand>()
            .To<ApplyEnvironmentSettingsCommand>()
            .To<LoadAssetManifestCommand>()
            .To<ApplyAssetManifestCommand>()
            .To<LoadGameDataCommand>()
            .To<LoadLocDataCommand>()
            .To<LoadResourceBundleCommand>()
            .To<LoadFilteredWordsCommand>()
            .To<LoadFilteredNamesCommand>()
            .To<LoadLocSoundPackCommand>()
            .InSequence();

        // Pooled, so repeated cleanup requests reuse MemoryCleanupCommand instances.
        commandBinder.Bind<MemoryCleanupSignal>().To<MemoryCleanupCommand>().Pooled();
        commandBinder.Bind<ExitGameSignal>().To<ExitGameCommand>();
        commandBinder.Bind<RestartGameSignal>().To<RestartGameCommand>();

    }

    /// <summary>
    /// Left empty, so this context maps no views to mediators.
    /// </summary>
    protected override void BindViewsAndMediators()
    {
    }
}
