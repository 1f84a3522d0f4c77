using System;
using UnityEngine;
using strange.extensions.signal.impl;

public partial class ChangeAccountNameDialog
{
	public float additionalHeight;
	public float buttonSpacingY;
	public ChangeAccountNameDialogData data;
	public UITexture image;
	public float startingTextOffsetY;
	public UI_PopupTextInputRow textInput;
	public PopupTextInputRowData textInputData;
	public GameObject bodyBackground;
	public UITextField bodyText;
	public UITextField titleText;
	public UIButton okButton;
	public UIButton cancelButton;
	public UIButton closeButton;
	public GameObject scrim;
	public float startingImageY;
	public float startingOkButtonX;
}
