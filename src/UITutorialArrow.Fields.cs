using UnityEngine;

public partial class UITutorialArrow
{
	public UITextField TextField;
	public UISlicedSprite TextBackground;
	public UISlicedSprite TextBackgroundBorder;
	public UIAnchor Anchor;
	public UIAnchor TextAnchor;
	public TweenPosition TweenPosition;
	public GameObject Arrow;
	public GameObject SmallArrow;
	public Transform ArrowRotation;
}
