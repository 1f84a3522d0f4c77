/*
 * Connects the scope overlay view to the game session and keeps it disabled once registered.
 */
using UnityEngine;

public partial class ScopeOverlayMediator : GameSessionMediator
{
    protected override Navigable GetView()
    {
        return view;
    }

    public override void OnRegister()
    {
        base.OnRegister();
        view.enabled = false;
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }
}
