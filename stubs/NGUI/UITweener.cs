// Stand-in for NGUI 2.x UITweener: moves a value from 'from' to 'to' over time in Update and reports when done.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }
	public delegate void OnFinished(UITweener tween);

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public OnFinished onFinished;
	float mFactor;
	float mDir = 1f;
	float mStartTime = -1f;

	public float tweenFactor { get { return mFactor; } }
	public float amountPerDelta { get { return (duration > 0f ? 1f / duration : 1000f) * mDir; } }

	void Start() { Update(); }

	void Update()
	{
		float time = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
		if (mStartTime < 0f) mStartTime = time + delay;
		if (time < mStartTime) return;
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		mFactor += amountPerDelta * delta;
		if (style == Style.Loop) { if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor); }
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 1f - (mFactor - 1f); mDir = -mDir; }
			else if (mFactor < 0f) { mFactor = -mFactor; mDir = -mDir; }
		}
		if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			if (onFinished != null) onFinished(this);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
		else Sample(mFactor, false);
	}

	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		if (method == Method.EaseIn) val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
		else if (method == Method.EaseOut) val = Mathf.Sin(0.5f * Mathf.PI * val);
		else if (method == Method.EaseInOut) val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI);
		OnUpdate(val, isFinished);
	}

	public void Play(bool forward)
	{
		mDir = forward ? 1f : -1f;
		enabled = true;
	}

	public void Reset()
	{
		mStartTime = -1f;
		mFactor = mDir < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void Toggle() { mDir = mFactor > 0f ? -1f : 1f; enabled = true; }

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>
	/// Keeps onFinished, eventReceiver and callWhenFinished from earlier use; NGUI's Begin clears
	/// all three before enabling the tween.
	/// </summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStartTime = -1f;
		comp.mFactor = 0f;
		comp.duration = duration;
		comp.mDir = 1f;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}
}
