/*
 * Runs the tutorial step after a weapon node is unlocked. It researches node 2 of
 * "weap-ar-arbiter" with no confirmation dialog. Once the node is reported as researched, it
 * clears the "NeedsWeaponTreeTutorial" profile flag. It releases the command only when the
 * mid-level tree nodes report an update. Each listener removes itself the first time it runs.
 */
using Twitch;

namespace Twitch.Client.Commands.MainMenu.Tutorial
{
    using strange.extensions.command.impl;

    public class UITutorialWeaponTreeMidLevelAfterUnlockCommand : UITutorialCommand
    {
        [Inject]
        public ResearchWeaponNodeSignal ResearchWeaponNodeSignal { get; set; }


        [Inject]
        public WeaponNodeResearchedSignal WeaponNodeResearchedSignal { get; set; }


        [Inject]
        public Twitch.Client.Signals.MainMenu.WeaponTree.WeaponTreeMidLevelNodesUpdatedSignal WeaponTreeMidLevelNodesUpdatedSignal { get; set; }

        protected override UITutorialDialogData BuildData()
        {
            var d = base.BuildData();
            d.Step = UITutorialStep.WeaponTreeAfterUnlock;
            return d;
        }

        public override void Execute()
        {
            base.Execute();

            // The listeners are added before the dispatch so they are in place when the research
            // results arrive.
            WeaponNodeResearchedSignal.AddListener(OnWeaponNodeResearched);
            WeaponTreeMidLevelNodesUpdatedSignal.AddListener(ReleaseAfterServerUpdate);

            // The arguments follow the weapon ID, node ID and confirmation flag order that
            // ResearchWeaponNodeCommand injects; false skips the dialog there.
            ResearchWeaponNodeSignal.Dispatch("weap-ar-arbiter", 2, false);
        }

        private void OnWeaponNodeResearched(string str)
        {
            // The listener removes itself first, so the flag is cleared only once.
            WeaponNodeResearchedSignal.RemoveListener(OnWeaponNodeResearched);
            ProfileManager.SetProfileFlag("NeedsWeaponTreeTutorial", false, null);
        }

        private void ReleaseAfterServerUpdate()
        {
            // Release waits for the mid-level nodes update rather than the research result, so the
            // command ends after the tree data has been refreshed.
            WeaponTreeMidLevelNodesUpdatedSignal.RemoveListener(ReleaseAfterServerUpdate);
            Release();
        }
    }
}
