/*
 * Shows a popup offering to trade a crate's gold cost for its coins, with an optional tile for a
 * related item. UpdateData fills the texts from GoldConversionDialogData, putting the crate's
 * credit cost in the left label and its coin count in the right, and the confirmation later quotes
 * those two strings. Convert, from the button or from Accept, opens a confirmation popup; on OK a
 * processing popup appears and ProfileManager.BuyCrate is called with the crate id, and its
 * callback hides this dialog as Converted or shows an error. Cancel, close and a permitted scrim
 * click hide it as Closed.
 */
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.HomeServer;
using UnityEngine;

public partial class UI_GoldConversionDialog : BasePopup
{

    protected override void Awake()
    {
        base.Awake();

        // Widgets are found by fixed child paths, so the prefab must keep this hierarchy.
        scrim = transform.Find("CenterAnchor/Scrim").GetComponent<UISlicedSprite>();
        window = transform.Find("CenterAnchor/DialogWindow").gameObject;
        bodyText = transform.Find("CenterAnchor/DialogWindow/BodyText").GetComponent<UITextField>();
        titleText = transform.Find("CenterAnchor/DialogWindow/TitleText").GetComponent<UITextField>();
        leftText = transform.Find("CenterAnchor/DialogWindow/LeftText").GetComponent<UITextField>();
        rightText = transform.Find("CenterAnchor/DialogWindow/RightText").GetComponent<UITextField>();
        toLabel = transform.Find("CenterAnchor/DialogWindow/ToLabel").GetComponent<UITextField>();
        convertButton = transform.Find("CenterAnchor/DialogWindow/ConvertButton").GetComponent<UIButton>();
        cancelButton = transform.Find("CenterAnchor/DialogWindow/CancelButton").GetComponent<UIButton>();
        closeButton = transform.Find("CenterAnchor/DialogWindow/CloseButton").GetComponent<UIButton>();
        goldText = transform.Find("CenterAnchor/DialogWindow/GoldText").GetComponent<UITextField>();
        coinText = transform.Find("CenterAnchor/DialogWindow/CoinText").GetComponent<UITextField>();
        tileBackground = transform.Find("CenterAnchor/DialogWindow/TileBackground").GetComponent<UISprite>();

        // These handlers read data, so UpdateData must have run before any of them fires.
        UIEventListener.Get(convertButton).onClick += OnConvertClicked;
        UIEventListener.Get(cancelButton).onClick += OnCancelClicked;
        UIEventListener.Get(closeButton).onClick += OnCloseClicked;
        UIEventListener.Get(scrim).onClick += OnScrimClicked;
    }

    #region Game Window Handling

    public override void Accept()
    {
        base.Accept();
        // Accept acts like pressing Convert: it asks for confirmation instead of converting
        // directly.
        OnConvertClicked(null);
    }

    public override void Decline()
    {
        base.Decline();
        Hide(ConversionDialogDismissedType.Closed);
    }

    private void OnConvertClicked(GameObject go = null)
    {
        SimpleDialogData sdd = new SimpleDialogData();
        sdd.TitleText = LocDataManager.GetString(LocStrings.GoldConversionTitle);
        // The confirmation quotes the amounts exactly as the left and right labels show them.
        sdd.BodyText = LocDataManager.FormatString(LocStrings.GoldConversionMessage, leftText.text, rightText.text);
        sdd.OkButtonText = LocDataManager.GetString(LocStrings.Button_Convert);
        sdd.CancelButtonText = LocDataManager.GetString(LocStrings.Button_NoCancel);
        sdd.Callback = onDialogClosed;
        PopupSignal.Dispatch(sdd, true);
    }

    private void onDialogClosed(SimpleDialogDismissedType type)
    {
        // Only OK goes on; any other dismissal leaves this dialog open as it was.
        if (type == SimpleDialogDismissedType.OK)
        {
            SimpleDialogData sdd = new SimpleDialogData();
            sdd.TitleText = LocDataManager.GetString(LocStrings.ProcessingTransactionPopupTitle);
            sdd.BodyText = LocDataManager.GetString(LocStrings.ProcessingTransactionPopupBody);
            PopupSignal.Dispatch(sdd, true);

            // The processing popup stays up until BuyCrate reports back through onConvertCallback.
            ProfileManager.BuyCrate(data.Crate.Id, onConvertCallback);
        }
    }

    private void onConvertCallback(ReturnCode code, BuyCrateResponse response)
    {
        if (code == ReturnCode.OK)
        {
            // On success an empty SimpleDialogData is dispatched with false to take down the
            // processing popup, then this dialog is hidden as Converted.
            PopupSignal.Dispatch(new SimpleDialogData(), false);
            Hide(ConversionDialogDismissedType.Converted);
        }
        else
        {
            // On failure this dialog is hidden as Closed and a generic error popup is shown.
            Hide(ConversionDialogDismissedType.Closed);
            SimpleDialogData sdd = new SimpleDialogData();
            sdd.TitleText = LocDataManager.GetString(LocStrings.SimpleDialog_Error_Title);
            sdd.BodyText = LocDataManager.GetString(LocStrings.SimpleDialog_Error_Body);
            sdd.OkButtonText = LocDataManager.GetString(LocStrings.BUTTON_OK);
            PopupSignal.Dispatch(sdd, true);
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
        if (data.ScrimDismisses)
        {
            Hide(ConversionDialogDismissedType.Closed);
        }
    }

    private void Hide(ConversionDialogDismissedType type)
    {
        if (data.Callback != null)
        {
            data.Callback(type);
        }
        // The hide signal carries a new GoldConversionDialogData, not the current data; the
        // caller's callback has already been given the reason.
        PopupSignal.Dispatch(new GoldConversionDialogData(), false);
    }
    #endregion

    #region IWindow Implementation
    public override void UpdateData(IPopupData dialogData)
    {
        data = (GoldConversionDialogData)dialogData;
        bodyText.text = data.BodyText;
        titleText.text = data.TitleText;
        convertButton.SetText(data.ConvertButtonText, true);
        cancelButton.SetText(data.CancelButtonText, true);

        // The left label shows the crate's credit cost with the gold label, the right its coin
        // count with the coin label.
        leftText.text = ClientStringUtilities.CommaizeLargeNumber(data.Crate.CreditCost) + " " + LocDataManager.GetString(LocStrings.GoldReward);
        rightText.text = ClientStringUtilities.CommaizeLargeNumber(data.Crate.Coins) + " " + LocDataManager.GetString(LocStrings.CoinReward);

        // set up tile
        if (data.Item != null)
        {
            // load new tile
            string tilePath = LoadoutTile.GetPrefabPath(data.Item);
            if (!string.IsNullOrEmpty(tilePath))
            {
                tile = GameObjectUtilities.CreatePrefab<LoadoutTile>(tilePath, window);
                tile.DataBind(data.Item, null);
                // The tile is only for display here, so its button sounds are removed and its text
                // fields get SetClip(1f, 0f), and it takes the placeholder background's position.
                tile.HackyCrap();

                // remove the rollover sound effect and such
                foreach (var bs in tile.GetComponentsInChildren<UIButtonSound>())
                {
                    Destroy(bs);
                }
                foreach (var tf in tile.GetComponentsInChildren<UITextField>())
                {
                    tf.SetClip(1f, 0f);
                }
                tile.transform.localPosition = tileBackground.transform.localPosition;
            }
        }
        // The placeholder background is hidden whether or not a tile was made.
        tileBackground.enabled = false;
    }
    #endregion
}
