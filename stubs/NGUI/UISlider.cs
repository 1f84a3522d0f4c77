// Stand-in for the game's NGUI UISlider: a value within a range, optionally stepped, with thumb and change events.
using System;
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public event Action<UISlider> OnThumbPressed;
	public event Action<UISlider> OnThumbReleased;
	public event Action<UISlider> OnValueChanged;
	public int Steps;
	float mMin, mMax = 1f, mValue;

	public float Value
	{
		get { return mValue; }
		set { float v = Snap(value); if (v == mValue) return; mValue = v; if (OnValueChanged != null) OnValueChanged(this); }
	}

	public void SetRange(float min, float max, float value)
	{
		mMin = min; mMax = max;
		float v = Snap(value);
		mValue = v;
		if (OnValueChanged != null) OnValueChanged(this);
	}

	public void SetValue(float value) { Value = value; }
	public void SetThumbHack(float value) { mValue = Snap(value); }

	float Snap(float v)
	{
		v = Mathf.Clamp(v, Mathf.Min(mMin, mMax), Mathf.Max(mMin, mMax));
		if (Steps > 1 && mMax != mMin)
		{
			float t = Mathf.Round((v - mMin) / (mMax - mMin) * (Steps - 1)) / (Steps - 1);
			v = mMin + t * (mMax - mMin);
		}
		return v;
	}

	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		if (isPressed) { if (OnThumbPressed != null) OnThumbPressed(this); }
		else if (OnThumbReleased != null) OnThumbReleased(this);
	}
}
