using UnityEngine;

public partial class UIStretchPanel
{
	public float defaultOffset;
	public Animation mAnim;
	public Rect mRect;
	public UIRoot mRoot;
	public UIPanel panel;
	public bool runOnlyOnce;
	public Style style;
	public Camera uiCamera;
}
