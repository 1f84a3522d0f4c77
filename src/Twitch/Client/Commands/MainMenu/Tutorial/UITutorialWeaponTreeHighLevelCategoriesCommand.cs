/*
 * Shows the tutorial dialog for the weapon tree's high-level categories step. It has localized
 * body and OK text, a downward anchor offset and the targets registered for the step.
 * SkipDefaultClickActions is set to true.
 */
using Twitch;

namespace Twitch.Client.Commands.MainMenu.Tutorial
{
    using UnityEngine;
    using strange.extensions.command.impl;

    public class UITutorialWeaponTreeHighLevelCategoriesCommand : UITutorialCommand
    {
        protected override UITutorialDialogData BuildData()
        {
            var d = base.BuildData();
            d.BodyText = LocDataManager.GetString(LocStrings.KEY_UI_TUTORIAL_WEAPON_TREE_HIGH_LEVEL_CATEGORIES);
            d.DialogAnchorRelativeOffset = new Vector2(0.0f, -0.2f);
            d.OkButtonText = LocDataManager.GetString(LocStrings.KEY_UI_BUTTONS_OK);
            // SkipDefaultClickActions is the one setting here that sibling steps such as the intro
            // step leave out.
            d.SkipDefaultClickActions = true;
            d.Step = UITutorialStep.WeaponTreeHighLevelCategories;
            d.Targets = UITutorialModel.Get(UITutorialStep.WeaponTreeHighLevelCategories);
            return d;
        }

        public override void Execute()
        {
            // Only the step is set; this command sets no analytics event name.
            step = UITutorialStep.WeaponTreeHighLevelCategories;
            base.Execute();
        }
    }
}
