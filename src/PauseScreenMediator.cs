/*
 * Mediates the in-game pause screen: it forwards the view's popup requests to the shared
 * PopupSignal and reacts to each visibility change of the view.
 */
using UnityEngine;

public partial class PauseScreenMediator : GameSessionMediator  
{
    protected override Navigable GetView()
    {
        return view;
    }

    public override void OnRegister()
    {
        base.OnRegister();
        view.PopupSignal.AddListener(PopupSignal.Dispatch);
        view.OnVisibiltyChanged += OnVisiblityChanged;
        // The pause screen starts hidden.
        view.IsVisible = false;
    }

    public override void OnRemove()
    {
        base.OnRemove();
        view.PopupSignal.RemoveListener(PopupSignal.Dispatch);
        view.OnVisibiltyChanged -= OnVisiblityChanged;
        
    }

    protected override void OnGameSessionStarted(Twitch.GameTypes gameType)
    {
        base.OnGameSessionStarted(gameType);
        view.OnGameSession();
    }

    private void OnVisiblityChanged()
    {
        // The end-of-round screen is shown only while the pause screen is hidden and a game
        // session exists in the EndOfRound state; any other combination hides it.
        bool show = !view.IsVisible && GameSession.Instance != null && GameSession.Instance.GameplayState == GameplayStates.EndOfRound;// Using a little trick here, don't like the tight-coupling
        ToggleUIVisibilitySignal.Dispatch(NavigableType.EndOfRoundScreen, show);

        bool updateChatScrim = !view.IsVisible;
        ChatLogScrimRequiredSignal.Dispatch(updateChatScrim);

        // Every visibility change, open or close, also hides settings and informs the view.
        NavigationSignal.Dispatch(NavigableType.Settings, false);
        view.SettingsClosed();
    }

   
}
