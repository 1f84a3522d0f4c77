/*
 * Connects the terminator view to the game session with no extra setup.
 */
using UnityEngine;

public partial class TerminatorMediator : GameSessionMediator
{
    protected override Navigable GetView()
    {
        return view;
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }
}
