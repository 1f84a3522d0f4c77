// Stand-in for NGUI 2.x UIPlayTween: plays the tweens on its target when clicked.
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public bool includeChildren;

	void OnClick() { if (enabled) Play(true); }

	public void Play(bool forward)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
		foreach (UITweener tw in tweens) { tw.Reset(); tw.Play(forward); }
	}
}
