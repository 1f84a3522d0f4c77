/*
 * Tutorial step that points the player at the coin button inside the second crafting charm target,
 * using the targets registered for that step.
 */
using Twitch;

namespace Twitch.Client.Commands.MainMenu.Tutorial
{
    public class UITutorialCraftingCharmTwoCommand : UITutorialCommand
    {
        protected override UITutorialDialogData BuildData()
        {
            var data = base.BuildData();
            data.Targets = UITutorialModel.Get(UITutorialStep.CraftingCharmTwo);
            data.Step = UITutorialStep.CraftingCharmTwo;
            data.ContainerInternalClickTargetName = "CoinButton";
            return data;
        }

        public override void Execute()
        {
            step = UITutorialStep.CraftingCharmTwo;
            KontagentEventName = "charm1_item_click";
            base.Execute();
        }
    }
}
