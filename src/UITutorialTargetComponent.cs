/*
 * Registers this object's arrow target with the tutorial system at Start by dispatching a
 * UITutorialRegisterTargetVO. Nothing is registered, and an error is logged, when ArrowTarget is
 * null or TutorialStep is None.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

public partial class UITutorialTargetComponent : View {

    public UITutorialTargetComponent() : base()
	{
		// The arrow is shown unless the component's setting turns it off.
		ShowArrow = true;
	}

    protected override void Start() {
        base.Start();

		if (ArrowTarget != null)
		{
			if (TutorialStep != UITutorialStep.None)
			{
				UITutorialRegisterTargetVO vo = new UITutorialRegisterTargetVO(ArrowTarget, HighlightObject, TutorialStep, Container, IsStepClickTarget, ArrowDirection, ArrowWidgetContainer, ArrowText, ShowArrow);
				TutorialRegisterTargetSignal.Dispatch(vo);
			}
			else
			{
				Debug.LogError("Tutorial step was not set for tutorial target component : " + gameObject.name + "!");
			}
		}
		else
			Debug.LogError("Required Value in TutorialTargetComponent: ClickTarget widget for " + gameObject.name + " is null!");
    }
}
