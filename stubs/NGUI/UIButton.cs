// Stand-in for NGUI 2.x UIButton (with the game's SetText/SetWidth): enabled state, disabled tint and label text.
using System.Reflection;
using UnityEngine;

public class UIButton : UIButtonColor
{
	public Color disabledColor = Color.grey;
	bool mEnabled = true;

	public bool isEnabled
	{
		// Kept in its own flag; NGUI reads it from the collider, so a button without one counts as
		// disabled there.
		get { return mEnabled; }
		set
		{
			if (mEnabled == value) return;
			mEnabled = value;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			UpdateColor(value, false);
		}
	}

	protected override void OnEnable()
	{
		if (isEnabled) base.OnEnable();
		else UpdateColor(false, true);
	}

	public override void OnHover(bool isOver) { if (isEnabled) base.OnHover(isOver); }
	public override void OnPress(bool isPressed) { if (isEnabled) base.OnPress(isPressed); }

	public virtual void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		if (tweenTarget == null) return;
		if (!mStarted) { mStarted = true; Init(); }
		Color c = shouldBeEnabled ? defaultColor : disabledColor;
		TweenColor tc = TweenColor.Begin(tweenTarget, immediate ? 0f : 0.15f, c);
		if (immediate) { tc.color = c; tc.enabled = false; }
	}

	public void SetText(string text, bool includeInactive)
	{
		UILabel label = GetComponentInChildren<UILabel>(includeInactive);
		if (label != null) { label.text = text; return; }
		foreach (Component c in GetComponentsInChildren<Component>(includeInactive))
		{
			if (c == this || c is Transform) continue;
			PropertyInfo p = c.GetType().GetProperty("text", BindingFlags.Instance | BindingFlags.Public);
			if (p != null && p.CanWrite && p.PropertyType == typeof(string)) { p.SetValue(c, text); return; }
		}
	}

	// Scales the child label's font (its transform scale) down so its text fits maxWidth, never below minSize.
	public int GetBestTextSize(float maxWidth, int minSize)
	{
		UILabel label = GetComponentInChildren<UILabel>(true);
		if (label == null) return minSize;
		Transform t = label.transform;
		float size = t.localScale.y;
		if (label.width > maxWidth) size = Mathf.Max(minSize, size * maxWidth / label.width);
		t.localScale = new Vector3(size, size, t.localScale.z);
		return Mathf.RoundToInt(size);
	}

	public virtual void SetWidth(float width)
	{
		Transform t = tweenTarget != null ? tweenTarget.transform : transform;
		Vector3 s = t.localScale;
		t.localScale = new Vector3(width, s.y, s.z);
		BoxCollider box = GetComponent<Collider>() as BoxCollider;
		if (box != null) { Vector3 size = box.size; box.size = new Vector3(width, size.y, size.z); }
	}
}
