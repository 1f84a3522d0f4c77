// Stand-in for NGUI 2.x UIButtonColor: tints the tween target on hover and press.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color hover = new Color(0.6f, 1f, 0.2f, 1f);
	public Color pressed = Color.grey;
	public float duration = 0.2f;
	protected Color mColor;
	protected bool mStarted;
	protected bool mHighlighted;

	public Color defaultColor
	{
		get { Start(); return mColor; }
		set { Start(); mColor = value; }
	}

	void Start() { if (!mStarted) { mStarted = true; Init(); } }

	protected virtual void Init()
	{
		if (tweenTarget == null) tweenTarget = gameObject;
		UIWidget w = tweenTarget.GetComponent<UIWidget>();
		// Falls back to white; NGUI also reads a renderer's material or a light's color.
		mColor = w != null ? w.color : Color.white;
	}

	protected virtual void OnEnable() { if (mStarted && mHighlighted) OnHover(UICamera.IsHighlighted(gameObject)); }

	protected virtual void OnDisable()
	{
		if (mStarted && tweenTarget != null)
		{
			TweenColor tc = tweenTarget.GetComponent<TweenColor>();
			if (tc != null) { tc.color = mColor; tc.enabled = false; }
		}
	}

	public virtual void OnPress(bool isPressed)
	{
		if (!enabled) return;
		Start();
		if (tweenTarget != null) TweenColor.Begin(tweenTarget, duration, isPressed ? pressed : (UICamera.IsHighlighted(gameObject) ? hover : mColor));
	}

	public virtual void OnHover(bool isOver)
	{
		if (!enabled) return;
		Start();
		if (tweenTarget != null) TweenColor.Begin(tweenTarget, duration, isOver ? hover : mColor);
		mHighlighted = isOver;
	}
}
