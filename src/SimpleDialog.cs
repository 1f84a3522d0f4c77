/*
 * A modal popup with a title, wrapped body text, optional OK, cancel and close buttons and a
 * clickable scrim, whose background is resized to fit the text. Awake records the prefab's
 * starting layout once, and UpdateData lays the dialog out from those numbers for each new
 * SimpleDialogData. Every dismissal path ends in Hide, which closes the popup through PopupSignal
 * and then reports the dismissal type to data.Callback. UpdateData must run before any button is
 * clicked, because the handlers read data.
 */
using UnityEngine;
using Twitch;

public partial class SimpleDialog : BasePopup
{
    public SimpleDialog()
    {
    }

    protected override void Awake()
    {
        base.Awake();
        startingTextOffsetY = bodyText.transform.localPosition.y;
        startingOkButtonX = okButton.transform.localPosition.x;
        startingImageY = image.transform.localPosition.y;
        // Distance from the background's bottom edge up to the OK button; e.g. background scale y
        // 200 and OK y -70 give 100 - 70 = 30.
        buttonSpacingY = 0.5f * bodyBackground.transform.localScale.y + okButton.transform.localPosition.y;
        // Background height not taken by the text, so later layouts keep the same margins around
        // any text height.
        additionalHeight = bodyBackground.transform.localScale.y - NGUITools.GetTextHeight(bodyText.gameObject);
        UIEventListener.Get(okButton).onClick += OnOkClicked;
        UIEventListener.Get(cancelButton).onClick += OnCancelClicked;
        UIEventListener.Get(closeButton).onClick += OnCloseClicked;
        UIEventListener.Get(scrim).onClick += OnScrimClicked;

    }

    public override void Accept()
    {
        base.Accept();
        Hide(SimpleDialogDismissedType.OK);
    }

    public override void Decline()
    {
        base.Decline();
        // Decline picks the gentlest available exit: close if a close button is shown, else cancel
        // if the cancel button is enabled, otherwise it does nothing.
        if (data.ShowCloseButton)
        {
            OnCloseClicked();
        }
        else if (cancelButton.enabled)
        {
            OnCancelClicked();
        }
    }

    protected void OnOkClicked(GameObject go = null)
    {
        Hide(SimpleDialogDismissedType.OK);
    }

    protected void OnCancelClicked(GameObject go = null)
    {
        Hide(SimpleDialogDismissedType.Cancel);
    }

    protected void OnCloseClicked(GameObject go = null)
    {
        Hide(SimpleDialogDismissedType.Close);
    }

    protected void OnScrimClicked(GameObject go)
    {
        // Scrim clicks are ignored unless the data allows them to dismiss.
        if (data.ScrimDismisses)
        {
            Hide(SimpleDialogDismissedType.Close);
        }
    }

    protected virtual void Hide(SimpleDialogDismissedType type = SimpleDialogDismissedType.Cancel)
    {
        // The popup is closed first and the callback runs after, with a fresh empty data object
        // passed to the signal.
        PopupSignal.Dispatch(new SimpleDialogData(), false);
        if (data.Callback != null)
        {
            data.Callback(type);
        }
    }

    public override void UpdateData(IPopupData newData)
    {
        data = (SimpleDialogData)newData;
        // The 100 height is only a placeholder; the real height is set from the wrapped text
        // below.
        Vector2 size = new Vector2(data.Width, 100f);
        titleText.text = data.TitleText;
        bodyText.text = data.BodyText;
        // Text wraps 20 units narrower than the background to leave side margins.
        bodyText.WrapText(size.x - 20f);
        float extraHeight = additionalHeight;
        size.y = (float)bodyText.height + extraHeight;
        NGUITools.SetEnabled(closeButton, data.ShowCloseButton);
        bool hasCancel = !string.IsNullOrEmpty(data.CancelButtonText);
        NGUITools.SetEnabled(cancelButton, hasCancel);
        if (hasCancel)
        {
            cancelButton.SetText(data.CancelButtonText, true);
        }

        bool hasOk = !string.IsNullOrEmpty(data.OkButtonText);
        NGUITools.SetEnabled(okButton, hasOk);
        if (hasOk)
        {
            okButton.SetText(data.OkButtonText, true);
        }

        float textOffsetY = startingTextOffsetY;
        // With no buttons the button strip is removed: e.g. text height 60 plus margin 140 gives
        // 200, and with spacing 30 that drops to 140, while the text moves down 30 to keep its gap
        // below the top edge.
        if (!hasCancel && !hasOk)
        {
            size.y -= 2f * buttonSpacingY;
            textOffsetY -= buttonSpacingY;
        }

        MathUtilities.SetLocalScale(bodyBackground.transform, size.x, size.y, float.NaN);
        MathUtilities.SetLocalPosition(bodyText.transform, 0f, textOffsetY, float.NaN);
        if (titleText != null)
        {
            // Title sits at the top-left corner, inset 10 across and 3 down.
            MathUtilities.SetLocalPosition(titleText.transform, -0.5f * size.x + 10f, 0.5f * size.y - 3f, float.NaN);
        }
        if (closeButton != null)
        {
            MathUtilities.SetLocalPosition(closeButton.transform, 0.5f * size.x, 0.5f * size.y, float.NaN);
        }

        // OK is centred when there is no cancel button, otherwise it keeps its prefab x; both
        // buttons sit one spacing above the bottom edge.
        MathUtilities.SetLocalPosition(okButton.transform, (!hasCancel) ? 0f : startingOkButtonX, -0.5f * size.y + buttonSpacingY, float.NaN);
        if (cancelButton != null)
        {
            MathUtilities.SetLocalPosition(cancelButton.transform, float.NaN, -0.5f * size.y + buttonSpacingY, float.NaN);
        }
    }

    protected void OnImageDownloaded(WebTexture tex)
    {
        // The this check covers a dialog destroyed before the download finished.
        if (this != null && image != null)
        {
            image.enabled = true;
            image.mainTexture = tex.Image;
        }
    }
}
