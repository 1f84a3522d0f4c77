using UnityEngine;

public partial class SpectatorUIButton
{
	public UISprite Background;
	public float backgroundWidth;
	public UISprite KeyBorder;
	/// <summary>
	/// KeyBorder2 and KeyLabel2 pair up the same way as KeyBorder and KeyLabel.
	/// </summary>
	public UISprite KeyBorder2;
	public float keyBorderOffset;
	public float keyBorderWidth;
	public UITextField KeyLabel;
	public UITextField KeyLabel2;
	public float keyLabelOffset;
	public UITextField Label;
	public int labelOffset;
}
