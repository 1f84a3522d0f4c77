/*
 * Shows a UI_Slider value as text. If any options are added, it shows the chosen option's name.
 * Otherwise it maps the slider fraction into the range from SetMinMax. Awake must run before
 * AddOption, because it creates the options list.
 */
using UnityEngine;

using System.Collections.Generic;

[AddComponentMenu("Valvafen/UI/Components/Slider/UI_TextSlider")]
public partial class UI_TextSlider : MonoBehaviour
{
	public UI_Slider Slider { get; private set; }

	public void SetMinMax(float min, float max) {
		fractionMin = min;
		fractionMax = max;
	}

	public void AddOption(string optionName, object optionValue)
	{
		Option opt;
		opt = new Option();
		opt.OptionName = optionName;
		opt.OptionValue = optionValue;
		options.Add(opt);
	}

	public void ClearOptions() { options.Clear(); }

	public void SetLabel(string label)
	{
		titleField.text = label;
	}

	public void SetSliderValue(int index)
	{
		UpdateOptionText(index);
	}

	public void SetSliderValue(float fraction)
	{
		UpdateFractionText(fraction);
	}

	public float GetValue() { return 0f; }
	#region Awake,Start,Destroy

	private void Awake()
	{
		Slider = transform.Find("Slider").GetComponent<UI_Slider>();
		textField = transform.Find("Text").GetComponent<GUIText>();
		titleField = transform.Find("Title").GetComponent<GUIText>();
		options = new List<Option>();
	}

	private void Start()
	{
	}

	private void OnDestroy()
	{
		Slider = null;
		if (options != null)
		{
			options.Clear();
			options = null;
		}
	}

	#endregion

	private void UpdateText(int index, float fraction)
	{
		// Any added option switches the display to option names and ignores the fraction.
		if (options.Count > 0)
		{
			UpdateOptionText(index);
			return;
		}

		UpdateFractionText(fraction);
	}

	private void UpdateOptionText(int index)
	{
		// The index must be from 0 to Count - 1, because the list indexer throws otherwise.
		var opt = options[index];
		textField.text = opt.OptionName;
	}

	private void UpdateFractionText(float fraction)
	{
		// The fraction maps linearly into min..max. For example, min 1, max 3 and fraction 0.25
		// give 1.5, shown as "1.50".
		var range = fractionMax - fractionMin;
		var value = fractionMin + range * fraction;
		textField.text = value.ToString("0.00");
	}

	private void HandleDragEnd(UI_Slider slider, int index, float fraction)
	{
		UpdateText(index, fraction);
	}

	private void HandleDragging(UI_Slider slider, int index, float fraction)
	{
		UpdateText(index, fraction);
	}
}
