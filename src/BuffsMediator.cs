/*
 * When registered, clears the buff view's buff and pickup and wraps its name text and shadow text
 * in TextMeshField helpers. The view starts hidden, and the base class handles hide signals.
 */
using strange.extensions.mediation.impl;
using Twitch;
using UI;

public partial class BuffsMediator : GameSessionMediator
{
    #region mediator

    protected override Navigable GetView()
    {
        return view;
    }

    public override void OnRegister()
    {
        base.OnRegister();
        view.Buff = null;
        view.Pickup = null;

        view.BuffNameTextMeshField = new TextMeshField(view.BuffNameText.transform);
        view.BuffNameShadowTextMeshField = new TextMeshField(view.BuffNameTextShadow.transform);

        view.IsVisible = false;
    }
    

    #endregion


    #region clean up

    public override void OnRemove()
    {
        base.OnRemove();
    }

    #endregion
}
