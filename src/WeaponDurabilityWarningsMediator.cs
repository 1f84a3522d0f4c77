/*
 * Connects the weapon durability warnings view to the game session and has it create its copies on
 * registration.
 */
using UnityEngine;

public partial class WeaponDurabilityWarningsMediator : GameSessionMediator
{
    protected override Navigable GetView()
    {
        return view;
    }

    public override void OnRegister()
    {
        base.OnRegister();
        view.CreateCopies();
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }
}
