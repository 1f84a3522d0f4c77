/*
 * Tutorial fuse step that reroutes the crafting signal to a one-time tutorial craft. When the
 * player continues, the regular craft command is unbound and FakeCraft listens instead. A plain
 * popup is shown, and a forced fuse is dispatched. FakeCraft sends the tutorial craft request, and
 * the response handler updates the wallet, result, avatar and profile flag on success. It then
 * rebinds the regular craft command and releases. The rebinding happens on every return code.
 */
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.HomeServer;
using UnityEngine;
using strange.extensions.command.impl;
using Twitch.Client.Service;
using strange.extensions.signal.impl;

namespace Twitch.Client.Commands.MainMenu.Tutorial
{
    public class UITutorialCraftingFuseCommand : UITutorialCommand
    {
        [Inject]
        public CraftingMachineModel CraftingMachineModel
        {
            get;
            set;
        }

        [Inject]
        public CraftBodyPartsSignal CraftBodyPartsSignal
        {
            get;
            set;
        }

        [Inject]
        public OnSuccessfulCraftSignal OnSuccessfulCraftSignal
        {
            get;
            set;
        }

        [Inject]
        public UpdateWalletSignal UpdateWalletSignal
        {
            get;
            set;
        }

        [Inject]
        public BindAvatarToProfileSignal BindAvatarToProfileSignal
        {
            get;
            set;
        }

        [Inject]
        public CraftingForceFuseSignal CraftingForceFuseSignal
        {
            get;
            set;
        }

        protected override UITutorialDialogData BuildData()
        {
            var data = base.BuildData();
            data.Targets = UITutorialModel.Get(UITutorialStep.CraftingFuse);
            data.Step = UITutorialStep.CraftingFuse;
            // Default click handling is turned off, so continuing runs only OverrideFuse.
            data.SkipDefaultClickActions = true;
            data.ContinueTutorialCallback = OverrideFuse;
            return data;
        }

        private void OverrideFuse()
        {
            // The regular command must be unbound first, so the forced fuse below reaches only
            // FakeCraft.
            commandBinder.Unbind(CraftBodyPartsSignal);
            CraftBodyPartsSignal.AddListener(FakeCraft);

            // Calls the base builder directly, giving a plain dialog with no targets whose
            // continue callback is Release.
            var data = base.BuildData();
            PopupSignal.Dispatch(data, true);

            CraftingForceFuseSignal.Dispatch();
        }

        private void FakeCraft(Tuple4<int, int, bool, bool> Params)
        {
            // Only the two int parameters are passed on; the two bools are ignored.
            ProfileManager.CraftAvatarTutorial(Params.First, Params.Second, OnCraftAvatar);
            // Removed after one call, so later crafts no longer reach this command.
            CraftBodyPartsSignal.RemoveListener(FakeCraft);
        }

        private void OnCraftAvatar(ReturnCode returnCode, CraftAvatarResponse response)
        {
            if (returnCode == ReturnCode.OK)
            {
                CraftingMachineModel.SacrificePart = null;
                UpdateWalletSignal.Dispatch();
                OnSuccessfulCraftSignal.Dispatch(response);
                BindAvatarToProfileSignal.Dispatch();

                ProfileManager.SetProfileFlag("NeedsCraftingTutorial", false);
            }
            else
            {
                Debug.LogError("There was an error Crafting. Return Code: " + returnCode);
            }

            // Rebinding comes before Release, so the regular craft command handles crafts again
            // whether or not this craft succeeded.
            commandBinder.Bind(CraftBodyPartsSignal).To<CraftBodyPartsCommand>();

            Release();
        }

        public override void Execute()
        {
            step = UITutorialStep.CraftingFuse;
            KontagentEventName = "charm2_item_click";
            base.Execute();
        }
    }
}
