/*
 * Exposes the background texture and sends each horizontal drag distance as a rotate-preview
 * signal for the menu's preview models.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using Twitch;

public partial class MainMenuBackground : Navigable
{
    public UITexture Background
    {
        get
        {
            return background;
        }
        set
        {
            background = value;
        }
    }


    private void OnDrag(Vector2 delta)
    {
        RotatePreviewSignal.Dispatch(delta.x);
    }
}
