using strange.extensions.command.impl;
using Twitch.Client.Service;

public class StartCommand : Command
{
    [Inject]
    public INavState NavState
    {
        get;
        set;
    }

    [Inject]
    public InventoryTileService InventoryTileService
    {
        get;
        set;
    }

    [Inject]
    public WeaponTreeModel WeaponTreeModel
    {
        get;
        set;
    }

    [Inject]
    public CraftingMachineModel CraftingMachineModel
    {
        get;
        set;
    }

    [Inject]
    public UITutorialModel UITutorialModel
    {
        get;
        set;
    }

    [Inject]
    public NavigationSignal NavigationSignal
    {
        get;
        set;
    }

    // we need to manually load the initial scene since the client starts randomly on different panels
    // we don't want to rely on the user clicking a button to load the initial scene
    // so that we can choose it via the navigable for easy crossscene transitions
    public override void Execute()
    {
        foreach (var navigableType in NavState.GetLoadState())
        {
            // Opens each navigable in the saved load state in the order GetLoadState returns them.
            NavigationSignal.Dispatch(navigableType, true);
        }

        // Tile cleanup and the model resets below run after navigation is dispatched, so menu
        // state starts fresh for the new session.
        InventoryTileService.OnRemove();

        CraftingMachineModel.Reset();
        WeaponTreeModel.Reset();
        // Clears registered tutorial targets; the steps register them again later.
        UITutorialModel.Clear();
    }
}
