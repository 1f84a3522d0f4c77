using UnityEngine;

public partial class UIStretch
{
	public Animation mAnim;
	public Rect mRect;
	public UIRoot mRoot;
	public Transform mTrans;
	public Vector2 relativeSize;
	public bool runOnlyOnce;
	public Style style;
	public Camera uiCamera;
}
