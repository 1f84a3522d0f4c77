using UnityEngine;

public partial class UICursor
{
	public static UICursor mInstance;
	public UISprite mSprite;
	public Transform mTrans;
	public Camera uiCamera;
}
