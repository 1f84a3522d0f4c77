/*
 * Hooks the ammo display into the shared game-session hide handling and, once registered, zeroes
 * its ammo and grenade counts as starting values.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using Twitch;

public partial class AmmoStatsMediator : GameSessionMediator
{
    #region mediator

    protected override Navigable GetView()
    {
        return view;
    }

    public override void OnRegister()
    {
        base.OnRegister();
        // kick off default values
        view.SetAmmo(0, 0, 0);
        view.SetGrenadeQuantity(0, 0);
    }

    #endregion


    #region clean up

    public override void OnRemove()
    {
        base.OnRemove();
    }

    #endregion
}
