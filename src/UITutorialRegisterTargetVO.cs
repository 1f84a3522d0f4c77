/*
 * Describes one tutorial target: its click and highlight objects, step, container, and the arrow's
 * direction, text and visibility.
 */
using Twitch;
using UnityEngine;

public partial class UITutorialRegisterTargetVO
{
	public bool IsStepClickTarget;

	public UITutorialStep TutorialStep;

	public LocStrings ArrowText;

	public UITutorialArrowDirection ArrowDirection;

	public bool ShowArrow;

	public Transform Parent { get; private set; }

	public UITutorialRegisterTargetVO(GameObject clickTarget, GameObject highlightObject, UITutorialStep tutorialStep, GameObject container, bool isStepClickTarget, UITutorialArrowDirection dir, UIWidget widgetContainer, LocStrings arrowText, bool showArrow)
	{
		ArrowTarget = clickTarget;
		HighlightObject = highlightObject;
		TutorialStep = tutorialStep;
		// Parent is read once from the click target's transform, so clickTarget must not be null,
		// and later reparenting is not reflected here.
		Parent = ArrowTarget.transform.parent;
		Container = container;
		IsStepClickTarget = isStepClickTarget;
		ArrowDirection = dir;
		ArrowWidgetContainer = widgetContainer;
		ArrowText = arrowText;
		ShowArrow = showArrow;
	}
}
