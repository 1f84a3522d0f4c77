/*
 * Registers the boosters view for the shared hide handling, disables the booster template object
 * and then builds the list through UpdateBoosters.
 */
using strange.extensions.mediation.impl;
using Twitch;
using UI;

public partial class BoostersMediator : GameSessionMediator
{
    #region mediator

    protected override Navigable GetView()
    {
        return view;
    }

    public override void OnRegister()
    {
        base.OnRegister();
        NGUITools.SetEnabled(view.BoosterTemplate, false);
        view.UpdateBoosters();
    }

    #endregion


    #region clean up

    public override void OnRemove()
    {
        base.OnRemove();
    }

    #endregion
}
