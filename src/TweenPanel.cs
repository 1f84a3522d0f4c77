using UnityEngine;

/// <summary>
/// Tweens a panel's clip range, and reports every step to onUpdated.
/// </summary>
public class TweenPanel : UITweener
{
	public delegate void OnUpdated(UITweener tween, float factor);

	public Vector4 from;
	public Vector4 to;
	public OnUpdated onUpdated;

	UIPanel mPanel;

	public Vector4 clipRange
	{
		// UIPanel is looked up lazily. Without a panel, reads give Vector4.zero and writes are
		// dropped.
		get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel != null ? mPanel.clipRange : Vector4.zero; }
		set { if (mPanel == null) mPanel = GetComponent<UIPanel>(); if (mPanel != null) mPanel.clipRange = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		// A linear blend: factor 0.25 gives 0.75 of from plus 0.25 of to.
		clipRange = from * (1f - factor) + to * factor;
		if (onUpdated != null) onUpdated(this, factor);
	}

	public static TweenPanel Begin(GameObject go, float duration, Vector4 clipRange)
	{
		TweenPanel comp = Begin<TweenPanel>(go, duration);
		// Starts from the panel's current clip range, not from an earlier tween's end.
		comp.from = comp.clipRange;
		comp.to = clipRange;
		// A zero or negative duration jumps straight to the end and disables the tween, so the
		// panel is clipped to the target at once.
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}
}
