/*
 * Button with optional hover and disabled overlays and recolored text. Init hides both overlays
 * and makes the text white. UpdateColor shows the disabled overlay and switches to
 * ButtonTextDisabledColor when disabled. OnHover shows the hover overlay only while the pointer is
 * over the button.
 */
using UnityEngine;

public partial class PanelButton : UIButton
{
    protected override void Init()
    {
        base.Init();
        if (hoverObject != null)
        {
            NGUITools.SetActive(hoverObject, false);
        }
        if (ButtonText != null)
        {
            ButtonText.color = Color.white;
        }
        if (disabledObject != null)
        {
            NGUITools.SetActive(disabledObject, false);
        }
    }

    public override void UpdateColor(bool shouldBeEnabled, bool immediate)
    {
        base.UpdateColor(shouldBeEnabled, immediate);
        ButtonText.color = (shouldBeEnabled ? Color.white : ButtonTextDisabledColor);
        if (disabledObject != null)
        {
            NGUITools.SetActive(disabledObject, !shouldBeEnabled);
        }
    }

    public override void OnHover(bool isOver)
    {
        base.OnHover(isOver);
        if (hoverObject != null)
        {
            NGUITools.SetActive(hoverObject, isOver);
        }
    }
}
