using UnityEngine;
using Twitch;

public partial class SimpleDialog
{
	public float additionalHeight;
	public GameObject bodyBackground;
	public UITextField bodyText;
	public float buttonSpacingY;
	public UIButton cancelButton;
	public UIButton closeButton;
	public SimpleDialogData data;
	public UITexture image;
	public UIButton okButton;
	public GameObject scrim;
	public float startingImageY;
	public float startingOkButtonX;
	public float startingTextOffsetY;
	public UITextField titleText;
}
