/*
 * Wraps a broken weapon for the repair-durability dialog and hands itself to the popup creator to
 * show or hide. The parameterless constructor leaves BrokenWeapon null.
 */
using Twitch.DataContracts.Profile;

namespace Twitch.Client.Model.MainMenu
{
    public class RepairDurabilityDialogData : IPopupData
    {
        public Weapon BrokenWeapon;

        public RepairDurabilityDialogData(Weapon brokenWeapon)
        {
            BrokenWeapon = brokenWeapon;
        }

        public RepairDurabilityDialogData()
        {
        }

        public void ShowPopup(IPopupCreator creator)
        {
            creator.ShowRepairDurabilityDialog(this);
        }

        public void HidePopup(IPopupCreator creator)
        {
            creator.HideRepairDurabilityDialog();
        }
    }
}
