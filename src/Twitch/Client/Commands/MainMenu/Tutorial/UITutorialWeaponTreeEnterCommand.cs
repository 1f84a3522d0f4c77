/*
 * Shows the tutorial dialog that points the player into the weapon tree. It uses a localized body
 * and the targets registered for this step, sets no OK text, and sets the step and analytics event
 * name before running the base command.
 */
using Twitch;

namespace Twitch.Client.Commands.MainMenu.Tutorial
{
    using strange.extensions.command.impl;
    using UnityEngine;

    public class UITutorialWeaponTreeEnterCommand : UITutorialCommand
    {
        public override void Execute()
        {
            step = UITutorialStep.WeaponTreeEnter;
            KontagentEventName = "weapon_tree_arrow";

            base.Execute();
        }
        
        protected override UITutorialDialogData BuildData()
        {
            var d = base.BuildData();
            d.BodyText = LocDataManager.GetString(LocStrings.KEY_UI_TUTORIAL_WEAPON_TREE_ENTER);
            d.Targets = UITutorialModel.Get(UITutorialStep.WeaponTreeEnter);
            d.Step = UITutorialStep.WeaponTreeEnter;
            return d;
        }
    }
}
