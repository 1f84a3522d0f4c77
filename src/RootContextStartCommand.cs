/*
 * Asks navigation to open the loading overlay, but only when no GameObject named "LoadingOverlay"
 * exists yet.
 */
using strange.extensions.command.impl;
using UnityEngine;

public class RootContextStartCommand : Command
{
    [Inject]
    public NavigationSignal NavigationSignal
    {
        get;
        set;
    }

    public override void Execute()
    {
        if (GameObject.Find("LoadingOverlay") == null)
        {
            this.NavigationSignal.Dispatch(NavigableType.LoadingOverlay, true);
        }
    }
}
