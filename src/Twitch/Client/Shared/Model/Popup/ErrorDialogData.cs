/*
 * Adds a ForceOverrideExisting flag to the simple dialog fields. Its own ShowPopup and HidePopup
 * call the creator's error-dialog methods.
 */
namespace Twitch.Client.Shared.Model.Popup
{
    public class ErrorDialogData : SimpleDialogData
    {
        public bool ForceOverrideExisting;

        public void ShowPopup(IPopupCreator creator)
        {
            creator.ShowErrorDialog(this);
        }

        public void HidePopup(IPopupCreator creator)
        {
            creator.HideErrorDialog();
        }
    }
}
