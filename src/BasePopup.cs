/*
 * Base popup view. Show and Hide only move the anchor's horizontal pixel offset, and Accept,
 * Decline and UpdateData are empty hooks for subclasses to override.
 */
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

public partial class BasePopup : View, IPopup
{
    public BasePopup()
    {
        PopupSignal = new Signal<IPopupData, bool>();
    }

    /// <summary>
    /// Shows this instance.
    /// </summary>
    public virtual void Show()
    {
        Anchor.relativeOffsetPixelAdjust.x = 0;
    }

    /// <summary>
    /// Hides this instance.
    /// </summary>
    public virtual void Hide()
    {
        // The object stays active and only its offset changes, so Show has to reset x back to 0.
        Anchor.relativeOffsetPixelAdjust.x = 4000;
    }

    public virtual void Accept()
    {

    }

    public virtual void Decline()
    {

    }

    public virtual void UpdateData(IPopupData data)
    {

    }
}
