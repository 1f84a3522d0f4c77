// Stand-in for NGUI 2.x UIPanelAlpha: one alpha for every widget under it, each keeping its own alpha times this one.
using System.Collections.Generic;
using UnityEngine;

public class UIPanelAlpha : MonoBehaviour
{
	float mAlpha = 1f;
	Dictionary<UIWidget, float> mBase = new Dictionary<UIWidget, float>();

	public float alpha
	{
		get { return mAlpha; }
		set
		{
			mAlpha = Mathf.Clamp01(value);
			foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true))
			{
				float a;
				if (!mBase.TryGetValue(w, out a)) { a = w.alpha; mBase[w] = a; }
				w.alpha = a * mAlpha;
			}
		}
	}
}
