// Stand-in for NGUI 2.x TweenColor, TweenPosition and TweenAlpha: the concrete tweens of a widget's color, alpha or local position.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	public Color color
	{
		// Only widgets and renderer materials are read and tinted here; NGUI's TweenColor also
		// drives a Light.
		get { UIWidget w = GetComponent<UIWidget>(); if (w != null) return w.color; Renderer r = GetComponent<Renderer>(); return r != null && r.material != null ? r.material.color : Color.black; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) { w.color = value; return; } Renderer r = GetComponent<Renderer>(); if (r != null && r.material != null) r.material.color = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { color = Color.Lerp(from, to, factor); }

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 position { get { return transform.localPosition; } set { transform.localPosition = value; } }

	protected override void OnUpdate(float factor, bool isFinished) { position = from * (1f - factor) + to * factor; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = comp.position;
		comp.to = pos;
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float alpha
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.alpha : 1f; }
		set { foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true)) w.alpha = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { alpha = Mathf.Lerp(from, to, factor); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.alpha;
		comp.to = alpha;
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}
}
