/*
 * Tutorial step that points at the part A tile in the crafting list. It uses the first registered
 * target's container to find the tile and scroll to it. It then replaces all targets with one
 * left-arrow target on that tile.
 */
using System.Linq;
using Twitch;
using UnityEngine;

namespace Twitch.Client.Commands.MainMenu.Tutorial
{
    public class UITutorialCraftingSelectBaseCommand : UITutorialCommand
    {
        protected override UITutorialDialogData BuildData()
        {
            var data = base.BuildData();
            data.Targets = UITutorialModel.Get(UITutorialStep.CraftingSelectBase);
            data.Step = UITutorialStep.CraftingSelectBase;
            // Needs at least one registered target, and the container must hold a tile with the
            // part A ID; the log line below reads the tile's name.
            var firstTile = data.Targets.First();
            var tile = GetLoadoutTileById(firstTile.Container.transform, GlobalGameData.Data.GameSettings.CraftingTutorialPartAId);
            Debug.Log("Crafting Tutorial found Base tile: " + tile.name + tile.ID);
            var selectBase = new UITutorialRegisterTargetVO(tile.gameObject, null, UITutorialStep.CraftingSelectBase, null, true, UITutorialArrowDirection.LEFT, tile.Background, LocStrings.UITUTORIAL_CRAFTING_SELECT_BASE, true);

            // An empty OK text hides the button, so the step can continue only through the target
            // interaction.
            data.OkButtonText = string.Empty;
            data.Targets = new System.Collections.Generic.List<UITutorialRegisterTargetVO>();
            data.ContinueTutorialCallback = LogRelease;
            data.Targets.Add(selectBase);
            return data;
        }

        void LogRelease()
        {
            Debug.Log("Releasing select base command");
            Release();
        }

        public override void Execute()
        {
            step = UITutorialStep.CraftingSelectBase;
            KontagentEventName = "base_item_hint";
            base.Execute();
        }
    }
}
