/*
 * A settings tab button that keeps its hover and highlight objects hidden at start, shows the
 * hover object only while hovered and enabled, and keeps the highlight as wide as the button.
 */
using UnityEngine;
using Twitch;

public partial class UI_SettingsTabButton : UIButton
{
    public UI_SettingsTabButton()
    {
    }

    private void Awake()
    {
        if(HoverObject != null)
        {
            NGUITools.SetEnabled(HoverObject, false);
        }

        if(HighlightBackground != null)
        {
            NGUITools.SetEnabled(HighlightBackground, false);
        }
    }

    public override void OnHover(bool isOver)
    {
        if(HoverObject != null)
        {
            // A disabled tab never shows its hover object.
            NGUITools.SetEnabled(HoverObject, (isOver && isEnabled));
        }
    }

    public void SetHightlighted(bool active)
    {
        if(HighlightBackground != null)
        {
            NGUITools.SetEnabled(HighlightBackground, active);
        }
    }

    public override void SetWidth(float width)
    {
        base.SetWidth(width);
        if(HighlightBackground != null)
        {
            // Only the highlight's x scale is set, to match the new button width.
            MathUtilities.SetLocalScale(HighlightBackground.transform, width, float.NaN, float.NaN);
        }
    }
}
