using UnityEngine;

public partial class SpectatorUIButton
{
	public float backgroundWidth;
	public UISprite KeyBorder2;
	public float keyBorderWidth;
	public UITextField KeyLabel2;
	public int labelOffset;
}
