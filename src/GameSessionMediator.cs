/*
 * Base class for the session HUD mediators. Registering subscribes Hide to the hide-UI signal and
 * OnGameSessionStarted to the session-start signal, and removing unsubscribes both. Subclasses
 * override GetView so that Hide can show or hide their view.
 */
using UI;
using Twitch;
using strange.extensions.mediation.impl;

public partial class GameSessionMediator : Mediator
{
    #region mediator methods

    protected virtual Navigable GetView()
    {
        return null;
    }

    public override void OnRegister()
    {
        base.OnRegister();
        HideGameSessionUISignal.AddListener(Hide);
        GameSessionStartedSignal.AddListener(OnGameSessionStarted);
    }

    public override void OnRemove()
    {
        base.OnRemove();
        HideGameSessionUISignal.RemoveListener(Hide);
        GameSessionStartedSignal.RemoveListener(OnGameSessionStarted);
    }
    #endregion


    #region helper

    // @PRE view as script
    protected void Hide(NavigableType type, bool toShow)
    {
        // ALL changes every view that receives the signal; any other type changes only views whose
        // NavType equals it.
        if (type == NavigableType.ALL || GetView().NavType == type)
        {
            GetView().IsVisible = toShow;
        }
    }

    protected virtual void OnGameSessionStarted(GameTypes gameType)
    {

    }

    #endregion
}
