/*
 * Shows the tutorial dialog for the weapon detail-level mods step, with localized body and OK text
 * and the targets registered for that step. Unlike most sibling steps, Execute sets only the step
 * and no analytics event name before running the base command.
 */
using Twitch;

namespace Twitch.Client.Commands.MainMenu.Tutorial
{
    using UnityEngine;
    using strange.extensions.command.impl;

    public class UITutorialWeaponTreeDetailLevelModsCommand : UITutorialCommand
    {
        protected override UITutorialDialogData BuildData()
        {
            var d = base.BuildData();
            d.BodyText = LocDataManager.GetString(LocStrings.KEY_UI_TUTORIAL_WEAPON_TREE_DETAIL_LEVEL_MODS);
            d.Targets = UITutorialModel.Get(UITutorialStep.WeaponTreeDetailLevelMods);
            d.Step = UITutorialStep.WeaponTreeDetailLevelMods;
            d.OkButtonText = LocDataManager.GetString(LocStrings.KEY_UI_BUTTONS_OK);
            return d;
        }

        public override void Execute()
        {
            // The step must be set before base.Execute runs.
            step = UITutorialStep.WeaponTreeDetailLevelMods;
            base.Execute();
        }
    }
}
