using UnityEngine;
using Twitch;

public partial class SimpleDialog
{
	public float additionalHeight;
	public float buttonSpacingY;
	public SimpleDialogData data;
	public float startingTextOffsetY;
}
