/*
 * Shows the tutorial dialog for the weapon detail-level intro step. BuildData adds localized body
 * and OK text, the targets registered for this step, and an anchor offset to the base dialog data.
 * Execute sets the step and the analytics event name before running the base command.
 */
using Twitch;

namespace Twitch.Client.Commands.MainMenu.Tutorial
{
    using UnityEngine;
    using strange.extensions.command.impl;

    public class UITutorialWeaponTreeDetailLevelIntroCommand : UITutorialCommand
    {
        protected override UITutorialDialogData BuildData()
        {
            var d = base.BuildData();
            d.BodyText = LocDataManager.GetString(LocStrings.KEY_UI_TUTORIAL_WEAPON_TREE_DETAIL_LEVEL_INTRO);
            // Targets are looked up by step from the model where UITutorialRegisterTargetCommand
            // stores them.
            d.Targets = UITutorialModel.Get(UITutorialStep.WeaponTreeDetailLevelIntro);
            d.Step = UITutorialStep.WeaponTreeDetailLevelIntro;
            d.OkButtonText = LocDataManager.GetString(LocStrings.KEY_UI_BUTTONS_OK);
            d.DialogAnchorRelativeOffset = new Vector2(-0.2f, 0.2f);
            return d;
        }

        public override void Execute()
        {
            // Step and event name are set before base.Execute so the base command runs with them.
            step = UITutorialStep.WeaponTreeDetailLevelIntro;
            KontagentEventName = "arbiter_upgrade_click";

            base.Execute();
        }
    }
}
