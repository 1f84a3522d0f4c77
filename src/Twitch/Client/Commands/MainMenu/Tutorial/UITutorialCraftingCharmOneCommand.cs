/*
 * Tutorial step that points the player at the coin button inside the first crafting charm target.
 */
using Twitch;

namespace Twitch.Client.Commands.MainMenu.Tutorial
{
    public class UITutorialCraftingCharmOneCommand: UITutorialCommand
    {
        protected override UITutorialDialogData BuildData()
        {
            var data = base.BuildData();
            data.Targets = UITutorialModel.Get(UITutorialStep.CraftingCharmOne);
            data.Step = UITutorialStep.CraftingCharmOne;
            // Names the control inside the target container that the click is meant for.
            data.ContainerInternalClickTargetName = "CoinButton";
            return data;
        }

        public override void Execute()
        {
            step = UITutorialStep.CraftingCharmOne;
            KontagentEventName = "sacrifice_item_click";
            base.Execute();
        }
    }
}
