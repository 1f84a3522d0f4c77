/*
 * Once registered, hands the view's background texture to the subscribe-background signal, which
 * gives it the main camera render.
 */
using strange.extensions.mediation.impl;

public partial class MainMenuBackgroundMediator : Mediator
{
    public MainMenuBackgroundMediator() :
        base()
    {
    }

    public override void OnRegister()
    {
        base.OnRegister();

        SubscribeBackgroundSignal.Dispatch(view.Background);
    }
}
