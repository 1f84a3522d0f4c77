/*
 * Shows the mid-level tutorial step that explains the weapon tree nodes, with localized body and
 * OK text and the targets registered for that step. Execute sets the step and analytics event name
 * before base.Execute.
 */
using Twitch;

namespace Twitch.Client.Commands.MainMenu.Tutorial
{
    using strange.extensions.command.impl;

    public class UITutorialWeaponTreeMidLevelNodesCommand : UITutorialCommand
    {
        protected override UITutorialDialogData BuildData()
        {
            var d = base.BuildData();
            d.BodyText = LocDataManager.GetString(LocStrings.KEY_UI_TUTORIAL_WEAPON_TREE_MID_LEVEL_NODES);
            d.OkButtonText = LocDataManager.GetString(LocStrings.KEY_UI_BUTTONS_OK);
            d.Step = UITutorialStep.WeaponTreeMidLevelNodes;
            d.Targets = UITutorialModel.Get(UITutorialStep.WeaponTreeMidLevelNodes);
            return d;
        }

        public override void Execute()
        {
            // The step must be set before base.Execute, which runs the dialog for it.
            step = UITutorialStep.WeaponTreeMidLevelNodes;
            KontagentEventName = "arbiter_path_loaded";
            base.Execute();
        }
    }
}
