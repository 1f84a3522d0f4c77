/*
 * Prepares the XP conversion dialog. The callback constructor loads localized text and sizes a
 * slider from the profile's OXP. The empty constructor leaves all fields unset.
 */
using System;
using Twitch;

public class XpConversionDialogData : IPopupData
{
    public Action<ConversionDialogDismissedType> Callback;

    public string TitleText;

    public string BodyText;

    public string ConvertButtonText;

    public string CancelButtonText;

    public bool ShowCloseButton;

    public bool ScrimDismisses;

    public float MinSliderValue;

    public float MaxSliderValue;

    public float StartingSliderValue;

    public XpConversionDialogData()
    {
    }

    public XpConversionDialogData(Action<ConversionDialogDismissedType> callback)
    {
        TitleText = LocDataManager.GetString(LocStrings.XpConversionDialog_Title);
        BodyText = LocDataManager.GetString(LocStrings.XpConversionDialog_Body);
        ConvertButtonText = LocDataManager.GetString(LocStrings.Convert);
        CancelButtonText = LocDataManager.GetString(LocStrings.Cancel);
        // MinSliderValue stays 0, and the slider starts at half the maximum, e.g. 1,200 OXP starts
        // it at 600.
        MaxSliderValue = ProfileManager.Profile.Currency.OXP;
        StartingSliderValue = 0.5f * MaxSliderValue;
        Callback = callback;
    }

    public void ShowPopup(IPopupCreator creator)
    {
        creator.ShowXpConversionDialog(this);
    }

    public void HidePopup(IPopupCreator creator)
    {
        creator.HideXpConversionDialog();
    }
}
