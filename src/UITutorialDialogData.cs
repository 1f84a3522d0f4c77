/*
 * Extends the simple dialog fields with a tutorial step, container lookup names, registered
 * targets and placement options. Because the class lists IPopupData again, calls through that
 * interface reach its own ShowPopup and HidePopup, which open the tutorial dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UITutorialDialogData : SimpleDialogData, IPopupData
{
	public Action ContinueTutorialCallback;

	public UITutorialStep Step;

	public Type ContainerTargetType;

	public string ContainerTargetName;

	public string ContainerArrowWidgetContainerName;

	public string ContainerInternalClickTargetName;

	public List<UITutorialRegisterTargetVO> Targets = new List<UITutorialRegisterTargetVO>();

	public Vector2 DialogAnchorRelativeOffset = Vector2.zero;

	public bool SkipDefaultClickActions;

	public bool ToDispatch = true;

	public void ShowPopup(IPopupCreator creator)
	{
		creator.ShowTutorialDialog(this);
	}

	public void HidePopup(IPopupCreator creator)
	{
		creator.HideTutorialDialog();
	}
}
