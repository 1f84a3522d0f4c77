using Twitch;
using Twitch.DataContracts;
using UnityEngine;

public partial class UI_XpConversionDialog
{
	public UITextField bodyText;
	public UIButton cancelButton;
	public UIButton closeButton;
	/// <summary>
	/// conversionRatio and priceRatio are floats while currentOXP is an int.
	/// </summary>
	public float conversionRatio;
	public UIButton convertButton;
	public int currentOXP;
	public XpConversionDialogData dialogData;
	public UITextField leftText;
	public float priceRatio;
	public UITextField priceText;
	public UITextField rightText;
	public UISlicedSprite scrim;
	/// <summary>
	/// The slider, its two end labels and the left/right texts are separate widgets, each assigned
	/// in the inspector.
	/// </summary>
	public UISlider slider;
	public UITextField sliderLeftText;
	public UITextField sliderRightText;
	public UITextField titleText;
	public UITextField toLabel;
}
