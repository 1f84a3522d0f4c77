/*
 * Switches a slider between active and inactive sprites and fill colours while its thumb is held
 * and released.
 */
using UnityEngine;

public partial class UISliderState : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		UISlider slider = GetComponent<UISlider>();
		
		slider.OnThumbPressed += delegate(UISlider x) 
		{
			NGUITools.SetActive(activeSprite, true);
			NGUITools.SetActive(inactiveSprite, false);
			SetTrackActiveColor(true);
		};
		
		slider.OnThumbReleased += delegate(UISlider x) 
		{
			NGUITools.SetActive(activeSprite, false);
			NGUITools.SetActive(inactiveSprite, true);
			SetTrackActiveColor(false);
		};
		
		NGUITools.SetActive(activeSprite, false);
		NGUITools.SetActive(inactiveSprite, true);
		
		// The fill's starting colour is saved here and restored on release.
		if (fill != null)
			inactiveColor = fill.color;
	}

	private void SetTrackActiveColor(bool active)
	{
		if (fill != null)
		{
			if (active)
				fill.color = activeColor;
			else
				fill.color = inactiveColor;
		}
	}
}
