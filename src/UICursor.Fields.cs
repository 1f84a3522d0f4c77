using UnityEngine;

public partial class UICursor
{
	/// <summary>
	/// Static, so every UICursor shares this one slot, and each later write replaces the earlier
	/// one.
	/// </summary>
	public static UICursor mInstance;
	public UISprite mSprite;
	public UIAtlas mAtlas;
	public string mSpriteName;
	public Transform mTrans;
	public Camera uiCamera;
}
