/*
 * Session UI for editor play that always reports the Playing interface state, hides the pause
 * screen once, and keeps cursor lock and reticle visibility in step with tutorial mouse blocking
 * and zoom.
 */
using UnityEngine;

public class EditorSessionUI : SessionUI
{
    private bool hidePauseMenu;
    
    public EditorSessionUI(GameSession session) : base(session)
    {
    }

    public override InterfaceStates InterfaceState
    {
        get
        {
            return InterfaceStates.Playing;
        }
    }

    public override void Initialize()
    {
        GetStrangeViews();
        this.Initialized = true;
    }

    public override void Update()
    {
        // The flag makes the pause screen hide dispatch happen on the first Update only.
        if (!hidePauseMenu)
        {
            this.ToggleUIVisibilitySignal.Dispatch(NavigableType.PauseScreen, false);
        }

        hidePauseMenu = true;

        bool shouldShowCursor = !GameplayTutorialManager.IsBlockingMouseInput;
        Screen.lockCursor = shouldShowCursor;

        if (LocalPlayer.Instance != null && LocalPlayer.Instance.EquippedWeapon != null)
        {
            LocalPlayer.Instance.EquippedWeapon.Reticle.IsVisible = shouldShowCursor && !LocalPlayer.Instance.IsZooming;
        }
    }
}
