/*
 * Lets the player choose an amount of OXP on a slider and convert it to GXP for a credit cost.
 * UpdateData takes the texts and slider bounds from XpConversionDialogData and the credit cost per
 * unit from game settings, and each slider change recomputes the amount, the GXP it gives and the
 * rounded-up cost. Converting a nonzero amount first checks credits: if they fall short, a
 * buy-gold dialog opens and the confirmation follows when that dialog is closed; otherwise the
 * confirmation appears at once. Confirming shows a processing popup and calls
 * ProfileManager.ConvertOXPToGXP with the chosen amount. Its callback plays a sound and hides as
 * Converted, or shows an error and keeps the dialog open.
 */
using Twitch;
using Twitch.DataContracts;
using UnityEngine;

public partial class UI_XpConversionDialog : BasePopup
{
    public class XpConversionDialogDefinition { }

    public UI_XpConversionDialog()
    {
        // conversionRatio is set to 1 here and is not changed in this class, so the GXP shown
        // equals the OXP chosen.
        conversionRatio = 1f;
    }

    protected override void Awake()
    {
        base.Awake();

        scrim = transform.Find("CenterAnchor/Scrim").GetComponent<UISlicedSprite>();
        bodyText = transform.Find("CenterAnchor/DialogWindow/BodyText").GetComponent<UITextField>();
        titleText = transform.Find("CenterAnchor/DialogWindow/TitleText").GetComponent<UITextField>();
        leftText = transform.Find("CenterAnchor/DialogWindow/LeftText").GetComponent<UITextField>();
        rightText = transform.Find("CenterAnchor/DialogWindow/RightText").GetComponent<UITextField>();
        priceText = transform.Find("CenterAnchor/DialogWindow/CostText").GetComponent<UITextField>();
        toLabel = transform.Find("CenterAnchor/DialogWindow/ToLabel").GetComponent<UITextField>();
        convertButton = transform.Find("CenterAnchor/DialogWindow/ConvertButton").GetComponent<UIButton>();
        cancelButton = transform.Find("CenterAnchor/DialogWindow/CancelButton").GetComponent<UIButton>();
        closeButton = transform.Find("CenterAnchor/DialogWindow/CloseButton").GetComponent<UIButton>();
        sliderLeftText = transform.Find("CenterAnchor/DialogWindow/SliderLeftText").GetComponent<UITextField>();
        sliderRightText = transform.Find("CenterAnchor/DialogWindow/SliderRightText").GetComponent<UITextField>();
        slider = transform.Find("CenterAnchor/DialogWindow/Slider").GetComponent<UISlider>();
        // Slider changes set currentOXP, which the convert path reads.
        slider.OnValueChanged += OnSliderValueChanged;

        UIEventListener.Get(convertButton).onClick += OnConvertClicked;
        UIEventListener.Get(cancelButton).onClick += OnCancelClicked;
        UIEventListener.Get(closeButton).onClick += OnCloseClicked;
        UIEventListener.Get(scrim).onClick += OnScrimClicked;
    }

    #region Game Window Handling

    public override void Accept()
    {
        base.Accept();
        OnConvertClicked(null);
    }

    public override void Decline()
    {
        base.Decline();
        Hide(ConversionDialogDismissedType.Closed);
    }

    private void OnSliderValueChanged(UISlider slider)
    {
        // Changes that come before UpdateData has set dialogData are ignored.
        if (dialogData == null)
        {
            return;
        }

        // The slider value is truncated to a whole amount, so 12.7 becomes 12, and the cost is
        // rounded up: 250 at a priceRatio of 0.25 costs Mathf.Ceil(62.5) = 63.
        currentOXP = (int)slider.Value;
        leftText.text = ClientStringUtilities.CommaizeLargeNumber(currentOXP);
        rightText.text = ClientStringUtilities.CommaizeLargeNumber(currentOXP * conversionRatio);
        priceText.text = ClientStringUtilities.CommaizeLargeNumber(Mathf.Ceil(currentOXP * priceRatio));
    }

    private void OnConvertClicked(GameObject go = null)
    {
        // A zero amount does nothing.
        if (slider.Value == 0)
        {
            return;
        }

        // The same rounded-up cost is checked against the player's credits; a cost of 63 against
        // 50 credits opens the buy-gold dialog first.
        if (Mathf.Ceil(currentOXP * priceRatio) > ProfileManager.Profile.Currency.Credits)
        {
            BuyGoldDialogData dialog = new BuyGoldDialogData();
            dialog.Callback = (type) =>
            {
                // Closing the buy-gold dialog with Close goes back to the confirmation; any other
                // outcome, such as Purchased, hides this dialog as Closed.
                if (type == BuyGoldDialogDismissedType.Close)
                {
                    ShowConvertDialog();
                }
                else
                {
                    Hide(ConversionDialogDismissedType.Closed);
                }
            };
            PopupSignal.Dispatch(dialog, true);
        }
        else
        {
            ShowConvertDialog();
        }

    }

    private void ShowConvertDialog()
    {
        SimpleDialogData sdd = new SimpleDialogData();
        sdd.TitleText = LocDataManager.GetString(LocStrings.GoldConversionTitle);
        // The confirmation quotes the label texts with the OXP and GXP abbreviations added.
        sdd.BodyText = LocDataManager.FormatString(LocStrings.GoldConversionMessage, leftText.text + LocDataManager.GetString(LocStrings.OXPCoinAbbreviation), rightText.text + LocDataManager.GetString(LocStrings.GXPCoinAbbreviation));
        sdd.OkButtonText = LocDataManager.GetString(LocStrings.Button_Convert);
        sdd.CancelButtonText = LocDataManager.GetString(LocStrings.Button_NoCancel);
        sdd.Callback = onDialogClosed;
        PopupSignal.Dispatch(sdd, true);
    }

    private void onDialogClosed(SimpleDialogDismissedType type)
    {
        if (type == SimpleDialogDismissedType.OK)
        {
            SimpleDialogData sdd = new SimpleDialogData();
            sdd.TitleText = LocDataManager.GetString(LocStrings.ProcessingTransactionPopupTitle);
            sdd.BodyText = LocDataManager.GetString(LocStrings.ProcessingTransactionPopupBody);
            PopupSignal.Dispatch(sdd, true);

            // Sends the amount last set by the slider.
            ProfileManager.ConvertOXPToGXP(currentOXP, onPurchaseCallback);
        }
    }

    private void onPurchaseCallback(ReturnCode code)
    {
        SimpleDialogData dialogData = new SimpleDialogData();
        // The processing popup is taken down first, on success and failure alike.
        PopupSignal.Dispatch(dialogData, false);

        if (code == ReturnCode.OK)
        {
            WorldAudioManager.Instance.PlayAudio(GlobalResources.GetGlobalResources().Sounds.Menu.Purchase.GetComponent<AudioSource>().clip,
                WorldAudioManager.AudioSourceType.GUI, Camera.main.transform);
            Hide(ConversionDialogDismissedType.Converted);
        }
        else
        {
            // On failure the same data object is filled in and shown as an error popup, and this
            // dialog stays open.
            dialogData.TitleText = LocDataManager.GetString(LocStrings.SimpleDialog_Error_Title);
            dialogData.BodyText = LocDataManager.GetString(LocStrings.SimpleDialog_Error_Body);
            dialogData.OkButtonText = LocDataManager.GetString(LocStrings.BUTTON_OK);
            PopupSignal.Dispatch(dialogData, true);
        }
    }

    private void OnCancelClicked(GameObject go)
    {
        Hide(ConversionDialogDismissedType.Closed);
    }

    private void OnCloseClicked(GameObject go)
    {
        Hide(ConversionDialogDismissedType.Closed);
    }

    private void OnScrimClicked(GameObject go)
    {
        if (dialogData.ScrimDismisses)
        {
            Hide(ConversionDialogDismissedType.Closed);
        }
    }

    private void Hide(ConversionDialogDismissedType type)
    {
        if (dialogData.Callback != null)
        {
            dialogData.Callback(type);
        }
        // The hide signal carries a new XpConversionDialogData, after the caller's callback has
        // been given the reason.
        PopupSignal.Dispatch(new XpConversionDialogData(), false);
    }
    #endregion

    #region IWindow Implementation
    public override void UpdateData(IPopupData data)
    {
        base.UpdateData(data);

        dialogData = (XpConversionDialogData)data;
        bodyText.text = dialogData.BodyText;
        titleText.text = dialogData.TitleText;
        convertButton.SetText(dialogData.ConvertButtonText, true);
        cancelButton.SetText(dialogData.CancelButtonText, true);
        // priceRatio is the credit cost per OXP unit, read again from game settings on each
        // UpdateData.
        priceRatio = (float)GlobalGameData.Data.GameSettings.OXPToGXPConversionCreditCost;

        // set up components
        sliderLeftText.text = ClientStringUtilities.CommaizeLargeNumber(dialogData.MinSliderValue);
        // The outer labels show the slider's bounds, and the bounds and starting value come from
        // the dialog data.
        sliderRightText.text = ClientStringUtilities.CommaizeLargeNumber(dialogData.MaxSliderValue);
        slider.SetRange(dialogData.MinSliderValue, dialogData.MaxSliderValue, dialogData.StartingSliderValue);
    }
    #endregion
}
