// Stand-in for NGUI 2.x UICheckbox: a toggle flipped by a click, showing its check sprite and reporting the change.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);

	public UISprite checkSprite;
	public bool startsChecked = true;
	public OnStateChange onStateChange;
	bool mChecked = true;
	bool mStarted;

	public bool isChecked
	{
		get { return mStarted ? mChecked : startsChecked; }
		set { Set(value); }
	}

	void Start() { if (!mStarted) { mStarted = true; mChecked = !startsChecked; Set(startsChecked); } }

	void OnClick() { if (enabled && UICamera.Accepts(gameObject)) isChecked = !isChecked; }

	void Set(bool state)
	{
		if (!mStarted) { mChecked = state; startsChecked = state; if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f; return; }
		if (mChecked == state) return;
		mChecked = state;
		if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
		if (onStateChange != null) onStateChange(state);
	}
}
