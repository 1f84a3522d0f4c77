using System;
using System.Collections.Generic;
using UnityEngine;
using Twitch;

public partial class UITutorialDialog
{
	/// <summary>
	/// Both lists are null until assigned, since no collection is created here.
	/// </summary>
	public List<UITutorialArrow> Arrows;
	public List<GameObject> ClonedTargets;
	public UITutorialDialogData data;
	public float OkButtonMissingSize;
	public float OkButtonShowingSize;
	public UITextField Text;
	public UIButton OkButton;
	public UIAnchor DialogAnchor;
	public UIPanel TargetsPanel;
	public UIStretch TextCentererStretch;
	public float WhitespacePadding;
}
