/*
 * Skips the base OnRegister and OnRemove, so no hide-signal subscription is made. It only forwards
 * session start to the view's OnGameSession, and the view starts hidden.
 */
using UnityEngine;
using UI;
using Twitch;

public partial class RoundInfoMediator : GameSessionMediator
{
    #region mediator

    protected override Navigable GetView()
    {
        return view;
    }

    #endregion

    #region mediator
    public override void OnRegister()
    {
        GameSessionStartedSignal.AddListener( view.OnGameSession );
        view.IsVisible = false;
    }
    #endregion

    #region clean up
    public override void OnRemove()
    {
        GameSessionStartedSignal.RemoveListener( view.OnGameSession );
    }
    #endregion
}
