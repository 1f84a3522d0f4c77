/*
 * Shows the mid-level purchase tutorial step. It aims at the buy button inside the container named
 * "WeaponTreeMidLevelNodeLevel2" and turns off default click actions. When the tutorial continues,
 * its own callback unlocks node 2 of "weap-ar-arbiter" without a confirmation dialog and then
 * releases the command.
 */
using Twitch;

namespace Twitch.Client.Commands.MainMenu.Tutorial
{
    using strange.extensions.command.impl;
    using UnityEngine;

    public class UITutorialWeaponTreeMidLevelPurchaseCommand : UITutorialCommand
    {

        [Inject]
        public UnlockWeaponNodeSignal UnlockWeaponNodeSignal { get; set; }

        protected override UITutorialDialogData BuildData()
        {
            var d = base.BuildData();
            d.BodyText = LocDataManager.GetString(LocStrings.KEY_UI_TUTORIAL_WEAPON_TREE_MID_LEVEL_PURCHASE);
            d.Targets = UITutorialModel.Get(UITutorialStep.WeaponTreeMidLevelPurchase);
            d.Step = UITutorialStep.WeaponTreeMidLevelPurchase;
            d.ContainerTargetName = "WeaponTreeMidLevelNodeLevel2";
            d.ContainerTargetType = typeof(WeaponTreeMidLevelNodeLevel);
            // The click target and arrow container are looked up by name inside the container
            // target, so these strings must match the scene objects.
            d.ContainerInternalClickTargetName = "BuyButton";
            d.ContainerArrowWidgetContainerName = "Boundser";
            d.SkipDefaultClickActions = true;
            // With default click actions skipped, this callback is what carries out the unlock.
            d.ContinueTutorialCallback = CustomTutorialCallback;


            return d;
        }

        private void CustomTutorialCallback()
        {
            // The same weapon ID and node 2 are used as in the after-unlock step's research
            // request; false skips the confirmation dialog.
            UnlockWeaponNodeSignal.Dispatch("weap-ar-arbiter", 2, false);
            // Release ends this command once the unlock has been dispatched.
            Release();
        }

        public override void Execute()
        {
            step = UITutorialStep.WeaponTreeMidLevelPurchase;
            KontagentEventName = "arbiter_unlock_click";
            base.Execute();
        }
    }
}
