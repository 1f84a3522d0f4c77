/*
 * Shows the mid-level unlock tutorial step. It targets the buy button inside the container named
 * "WeaponTreeMidLevelNodeLevel2" with default click actions skipped. Continuing the tutorial only
 * releases the command and dispatches nothing, unlike the purchase step.
 */
namespace Twitch.Client.Commands.MainMenu.Tutorial
{
    using strange.extensions.command.impl;

    public class UITutorialWeaponTreeMidLevelUnlockCommand : UITutorialCommand
    {
        protected override UITutorialDialogData BuildData()
        {
            var d = base.BuildData();
            d.BodyText = LocDataManager.GetString(LocStrings.KEY_UI_TUTORIAL_WEAPON_TREE_MID_LEVEL_UNLOCK);
            d.Step = UITutorialStep.WeaponTreeMidLevelUnlock;
            d.Targets = UITutorialModel.Get(UITutorialStep.WeaponTreeMidLevelUnlock);
            d.ContainerTargetName = "WeaponTreeMidLevelNodeLevel2";
            d.ContainerTargetType = typeof(WeaponTreeMidLevelNodeLevel);
            d.ContainerInternalClickTargetName = "BuyButton";
            d.ContainerArrowWidgetContainerName = "Boundser";
            d.SkipDefaultClickActions = true;
            // The continue callback is Release itself, so the command ends as soon as the tutorial
            // moves on.
            d.ContinueTutorialCallback = this.Release;
            return d;
        }



        public override void Execute()
        {
            step = UITutorialStep.WeaponTreeMidLevelUnlock;
            base.Execute();
        }
    }
}
