using UnityEngine;

public partial class CharacterPreviewOutput
{
	public CharacterPreview characterPreview;
	public string GO_NAME;
	public bool isHovering;
	public float lastMousePressTime;
	public bool shouldInitialize;
	public UITexture uiTexture;
}
