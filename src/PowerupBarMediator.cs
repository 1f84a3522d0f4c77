/*
 * Registers the powerup bar view, stores the bar's starting X scale as its full width, then sets
 * the powerup to zero.
 */
using Twitch;

public partial class PowerupBarMediator : GameSessionMediator
{
    #region mediator

    protected override Navigable GetView()
    {
        return view;
    }

    public override void OnRegister()
    {
        base.OnRegister();

        view.PwnPanelWidth = view.PwnBar.transform.localScale.x;
        view.SetPowerup(0.0f);
    }

    #endregion


    #region clean up

    public override void OnRemove()
    {
        base.OnRemove();
    }
    #endregion
}
