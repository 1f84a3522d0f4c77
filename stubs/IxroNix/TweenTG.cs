// Stand-in for IxroNix's tween system: TweenTGManager runs numbered tweens each frame; TweenTG, TweenTGGroup and the wait instructions build on it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace IxroNix
{
	public enum Axis2 { X, Y }
	public enum RectTransformVector2 { SizeDelta, AnchoredPosition }
	public enum LayoutElementVector2 { PreferredSize, MinSize }

	public class TweenTGManager : MonoBehaviour
	{
		class Run { public float duration, time; public Action<float> update; public Action done; }

		static TweenTGManager s_instance;
		readonly Dictionary<int, Run> runs = new Dictionary<int, Run>();
		int nextId;

		public static TweenTGManager Instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = FindObjectOfType<TweenTGManager>();
					if (s_instance == null)
					{
						GameObject go = new GameObject("TweenTGManager");
						DontDestroyOnLoad(go);
						s_instance = go.AddComponent<TweenTGManager>();
					}
				}
				return s_instance;
			}
		}

		void Awake() { if (s_instance == null) s_instance = this; }

		public int StartTween(float duration, Action<float> update, Action onComplete = null)
		{
			int id = nextId++;
			runs[id] = new Run { duration = duration, update = update, done = onComplete };
			if (duration <= 0f) Step(id, 0f);
			return id;
		}

		public void StopTween(int id) { runs.Remove(id); }
		public bool IsRunning(int id) { return runs.ContainsKey(id); }

		void Update()
		{
			foreach (int id in new List<int>(runs.Keys)) Step(id, Time.deltaTime);
		}

		void Step(int id, float dt)
		{
			Run r;
			if (!runs.TryGetValue(id, out r)) return;
			r.time += dt;
			float t = r.duration > 0f ? Mathf.Clamp01(r.time / r.duration) : 1f;
			if (t >= 1f) runs.Remove(id);
			if (r.update != null) r.update(t);
			if (t >= 1f && r.done != null) r.done();
		}
	}

	public static class TweenTG
	{
		public static int Tween(CanvasGroup group, float from, float to, float duration, Easing.Mode mode)
		{
			return TweenTGManager.Instance.StartTween(duration, t => { if (group != null) group.alpha = EasingUtility.Interpolate(from, to, t, mode); });
		}

		public static int Tween(RectTransform rt, RectTransformVector2 property, Axis2 axis, float from, float to, float duration, Easing.Mode mode)
		{
			return TweenTGManager.Instance.StartTween(duration, t =>
			{
				if (rt == null) return;
				float v = EasingUtility.Interpolate(from, to, t, mode);
				Vector2 vec = property == RectTransformVector2.SizeDelta ? rt.sizeDelta : rt.anchoredPosition;
				if (axis == Axis2.X) vec.x = v; else vec.y = v;
				if (property == RectTransformVector2.SizeDelta) rt.sizeDelta = vec; else rt.anchoredPosition = vec;
			});
		}

		public static int Tween(LayoutElement le, LayoutElementVector2 property, Axis2 axis, float from, float to, float duration, Easing.Mode mode)
		{
			return TweenTGManager.Instance.StartTween(duration, t =>
			{
				if (le == null) return;
				float v = EasingUtility.Interpolate(from, to, t, mode);
				if (property == LayoutElementVector2.PreferredSize) { if (axis == Axis2.X) le.preferredWidth = v; else le.preferredHeight = v; }
				else { if (axis == Axis2.X) le.minWidth = v; else le.minHeight = v; }
			});
		}

		public static void Stop(int id) { TweenTGManager.Instance.StopTween(id); }
	}

	public class TweenTGGroup
	{
		readonly List<int> ids = new List<int>();

		public void Add(int id) { ids.Add(id); }

		public bool IsRunning
		{
			get
			{
				ids.RemoveAll(id => !TweenTGManager.Instance.IsRunning(id));
				return ids.Count > 0;
			}
		}
	}

	public class WaitForTween : CustomYieldInstruction
	{
		readonly int id;
		public WaitForTween(int id) { this.id = id; }
		public override bool keepWaiting { get { return TweenTGManager.Instance.IsRunning(id); } }
	}

	public class WaitForTweenGroup : CustomYieldInstruction
	{
		readonly TweenTGGroup group;
		public WaitForTweenGroup(TweenTGGroup group) { this.group = group; }
		public override bool keepWaiting { get { return group.IsRunning; } }
	}
}
