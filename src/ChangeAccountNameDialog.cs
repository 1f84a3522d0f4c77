using System;
using UnityEngine;
using strange.extensions.signal.impl;

/// <summary>
/// Dialog used when a player wishes to change their name.
/// </summary>
public partial class ChangeAccountNameDialog : BasePopup
{
    /// <summary>
    /// Called after the game object and all components are loaded.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // Starting layout is captured once so UpdateData can resize from the prefab values each
        // time.
        startingTextOffsetY = bodyText.transform.localPosition.y;
        startingOkButtonX = okButton.transform.localPosition.x;
        startingImageY = image.transform.localPosition.y;
        
        // Gap from the bottom edge of the background to the button row, used to place buttons and
        // to shrink the box when there are none.
        buttonSpacingY = .5f * bodyBackground.transform.localScale.y + okButton.transform.localPosition.y;
        // Height the background has beyond its text, added back after the new text is wrapped.
        additionalHeight = bodyBackground.transform.localScale.y - NGUITools.GetTextHeight(bodyText.gameObject);

        UIEventListener.Get(okButton).onClick += OnOkClicked;
        UIEventListener.Get(cancelButton).onClick += OnCancelClicked;
        UIEventListener.Get(closeButton).onClick += OnCloseClicked;
        UIEventListener.Get(scrim).onClick += OnScrimClicked;

        // init username input here.
        // NOTE: ideally this would happen in mediator.OnRegister, but when i put it in the mediator
        // the text field wouldn't display. not sure why.
        textInput = GameObject.Find("TextInputRow").GetComponent<UI_PopupTextInputRow>();
        // Input starts with the current account name and takes at most 20 characters.
        textInputData = new PopupTextInputRowData(
            ProfileManager.Profile.AccountName,
            20,
            "Change Player Name",
            new Action<string>(onChangeAccountNameClicked)
        );
        textInput.Apply(textInputData);
        textInput.enabled = true;
    }

    public override void Accept()
    {
        base.Accept();
        OnOkClicked();
    }

    public override void Decline()
    {
        base.Decline();

        // Escape closes when a close button is shown and otherwise cancels if cancel is enabled;
        // with neither it does nothing.
        if (data.ShowCloseButton)
        {
            OnCloseClicked();
        }
        else if (cancelButton.enabled)
        {
            OnCancelClicked();
        }
    }

    // Callback for ok click
    protected void OnOkClicked(GameObject go = null)
    {
        // "submits" the text field's value to the PlayerProfile
        textInput.onSubmitClick(go);
        // Value is submitted to the input row before the dialog hides.
        Hide(ChangeAccountNameDialogDismissedType.Ok);
    }

    // callback for cancel click
    protected void OnCancelClicked(GameObject go = null)
    {
        Hide(ChangeAccountNameDialogDismissedType.Cancel);
    }

    // callback for close button click
    protected void OnCloseClicked(GameObject go = null)
    {
        Hide(ChangeAccountNameDialogDismissedType.Close);
    }

    // callback for scrim click
    protected void OnScrimClicked(GameObject go)
    {
        if (data.ScrimDismisses)
        {
            Hide(ChangeAccountNameDialogDismissedType.Close);
        }
    }

    /// <summary>
    /// Hides this instance and calls the hide callback with the requested dialog dismissed type.
    /// </summary>
    /// <param name="type">Requested dialog dismissed type.</param>
    protected virtual void Hide(ChangeAccountNameDialogDismissedType type = ChangeAccountNameDialogDismissedType.Cancel)
    {
        // Signals the popup's dismissal before the caller's callback runs.
        PopupSignal.Dispatch(new ChangeAccountNameDialogData(), false);

        if (data.Callback != null)
        {
            data.Callback.Invoke(type);
        }
    }
    
    /// <summary>
    /// Updates and applies data from a dialog manager.
    /// </summary>
    /// <param name="newData">Data to update and apply.</param>
    public override void UpdateData(IPopupData newData)
    {
        data = (ChangeAccountNameDialogData)newData;

        Vector2 bodySize = new Vector2(data.Width, 100f);

        titleText.text = data.TitleText;
        bodyText.text = data.BodyText;
        // Text wraps 20 units narrower than the box, leaving 10 on each side.
        bodyText.WrapText(bodySize.x - 20f);

        float additionalHeight = this.additionalHeight;
        bodySize.y = bodyText.height + additionalHeight;

        NGUITools.SetEnabled(closeButton, data.ShowCloseButton);

        bool showCancelButton = !string.IsNullOrEmpty(data.CancelButtonText);
        NGUITools.SetEnabled(cancelButton, showCancelButton);
        if (showCancelButton)
        {
            cancelButton.SetText(data.CancelButtonText, true);
        }

        bool showOkButton = !string.IsNullOrEmpty(data.OkButtonText);
        NGUITools.SetEnabled(okButton, showOkButton);
        if (showOkButton)
        {
            okButton.SetText(data.OkButtonText, true);
        }

        float textOffsetY = startingTextOffsetY;
        if (!showCancelButton && !showOkButton)
        {
            // With no buttons the box loses two button gaps and the text moves down by one to stay
            // centered.
            bodySize.y -= 2 * buttonSpacingY;
            textOffsetY -= buttonSpacingY;
        }

        MathUtilities.SetLocalScale(bodyBackground.transform, bodySize.x, bodySize.y, float.NaN);
        MathUtilities.SetLocalPosition(bodyText.transform, 0f, textOffsetY, float.NaN);

        if (titleText != null)
        {
            MathUtilities.SetLocalPosition(titleText.transform, -0.5f * bodySize.x + 10, 0.5f * bodySize.y - 3, float.NaN);
        }

        if (closeButton != null)
        {
            MathUtilities.SetLocalPosition(closeButton.transform, 0.5f * bodySize.x, 0.5f * bodySize.y, float.NaN);
        }

        // OK is centered when alone and moved to its prefab x when cancel is beside it.
        MathUtilities.SetLocalPosition(okButton.transform, showCancelButton ? startingOkButtonX : 0f, -0.5f * bodySize.y + buttonSpacingY, float.NaN);

        if (cancelButton != null)
        {
            MathUtilities.SetLocalPosition(cancelButton.transform, float.NaN, -0.5f * bodySize.y + buttonSpacingY, float.NaN);
        }
    }

    /// <summary>
    /// Callback that handles the dialog image being downloaded.
    /// </summary>
    /// <param name="tex">The texture that was downloaded.</param>
    protected void OnImageDownloaded(WebTexture tex)
    {
        // Download may finish after the dialog is destroyed; Unity's bool check guards both the
        // dialog and the image.
        if (this && image)
        {
            image.enabled = true;
            image.mainTexture = tex.Image;
        }
    }

    /// <summary>
    /// Callback for when a player submits a new account name.
    /// </summary>
    /// <param name="name">The new account name.</param>
    private void onChangeAccountNameClicked(string name)
    {
        // Update profile manager to save new stuff
        ProfileManager.UpdateAccountName(name);
        // Update data text so when we re-open the dialog the value is updated
        textInputData.DefaultTextValue = name;
        // Apply updated data 
        textInput.Data = textInputData;
    }
}
