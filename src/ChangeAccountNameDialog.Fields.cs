using System;
using UnityEngine;
using strange.extensions.signal.impl;

public partial class ChangeAccountNameDialog
{
	public float additionalHeight;
	public float buttonSpacingY; // also: int=1
	public ChangeAccountNameDialogData data;
	public bool image;
	public float startingTextOffsetY;
	public UI_PopupTextInputRow textInput;
	public PopupTextInputRowData textInputData;
}
