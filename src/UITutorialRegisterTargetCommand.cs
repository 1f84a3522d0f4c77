/*
 * Stores the injected target in the tutorial model under the target's step, where the tutorial
 * commands' BuildData calls look targets up.
 */
using strange.extensions.command.impl;

public class UITutorialRegisterTargetCommand : Command
{
    [Inject]
    public UITutorialRegisterTargetVO vo { get; set; }

    [Inject]
    public UITutorialModel TutorialModel { get; set; }

    public override void Execute()
    {
        TutorialModel.Add(vo.TutorialStep, vo);
    }
}
