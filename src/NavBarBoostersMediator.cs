/*
 * When registered, disables the view's booster template object, then has the view update its
 * boosters; removal only runs the base cleanup.
 */
using strange.extensions.mediation.impl;
using Twitch;
using Twitch.DataContracts;
using Twitch.Shared;
using UI;

public partial class NavBarBoostersMediator : Mediator
{
    public NavBarBoostersMediator() : base() { }

    public override void OnRegister()
    {
        base.OnRegister();

        NGUITools.SetEnabled(view.BoosterTemplate, false);
        view.UpdateBoosters();
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }
}
