/*
 * Tutorial popup that shows the crafting success text with an OK button over the targets
 * registered for this step. Continuing releases the command and clears the step.
 */
using Twitch;
using strange.extensions.command.impl;
using UnityEngine;

namespace Twitch.Client.Commands.MainMenu.Tutorial
{
    public class UITutorialCraftingSuccessCommand : UITutorialCommand
    {
        protected override UITutorialDialogData BuildData()
        {
            var data = base.BuildData();
            data.BodyText = LocDataManager.GetString(LocStrings.UITUTORIAL_CRAFTING_SUCCESS);
            data.Step = UITutorialStep.CraftingSuccess;
            data.OkButtonText = LocDataManager.GetString(LocStrings.BUTTON_OK);
            data.Targets = UITutorialModel.Get(UITutorialStep.CraftingSuccess);
            return data;
        }

        public override void Execute()
        {
            step = UITutorialStep.CraftingSuccess;
            // No KontagentEventName is set here, so it keeps its default empty value.
            base.Execute();
        }
    }
}
