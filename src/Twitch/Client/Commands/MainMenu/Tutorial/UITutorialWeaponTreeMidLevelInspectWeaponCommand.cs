/*
 * Shows the mid-level tutorial step that asks the player to inspect a weapon, with a localized
 * body and the targets registered for that step. Execute sets the step and the analytics event
 * name before base.Execute.
 */
using Twitch;

namespace Twitch.Client.Commands.MainMenu.Tutorial
{
    using strange.extensions.command.impl;

    public class UITutorialWeaponTreeMidLevelInspectWeaponCommand : UITutorialCommand
    {
        protected override UITutorialDialogData BuildData()
        {
            var d = base.BuildData();
            d.BodyText = LocDataManager.GetString(LocStrings.KEY_UI_TUTORIAL_WEAPON_TREE_MID_LEVEL_INSPECT_WEAPON);
            d.Targets = UITutorialModel.Get(UITutorialStep.WeaponTreeMidLevelInspectWeapon);
            d.Step = UITutorialStep.WeaponTreeMidLevelInspectWeapon;
            return d;
        }

        public override void Execute()
        {
            // These are set first so the base command runs with this step.
            step = UITutorialStep.WeaponTreeMidLevelInspectWeapon;
            KontagentEventName = "arbiter_purchase_click";
            base.Execute();
        }
    }
}
