// Stand-in for IxroNix's generic UI panels: a panel shown and hidden with a tween (fade or slide), and a root switching panels by state.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace IxroNix
{
	public enum TweenState { TweenIn, TweenOutOrStable }

	public class UIGenericPanel : MonoBehaviour
	{
		bool initialized;
		Coroutine running;

		public bool IsTweening { get; private set; }
		public TweenState CurrentTweenState { get; private set; } = TweenState.TweenOutOrStable;

		void Awake() { EnsureInit(); }

		void EnsureInit() { if (!initialized) { initialized = true; InitPanel(); } }

		protected virtual void InitPanel() { }
		protected virtual IEnumerator TweenInPanel() { yield break; }
		protected virtual IEnumerator TweenOutPanel() { yield break; }
		protected virtual void OnTweenInComplete() { }
		protected virtual void OnTweenOutComplete() { }
		protected virtual void OnPostParentDisabled() { }

		public void SetActive(bool active)
		{
			EnsureInit();
			if (active) gameObject.SetActive(true);
			else if (!gameObject.activeSelf) return;
			if (!gameObject.activeInHierarchy) { SetActiveInstant(active); return; }
			if (running != null) StopCoroutine(running);
			running = StartCoroutine(active ? In() : Out());
		}

		public void SetActiveInstant(bool active)
		{
			EnsureInit();
			if (running != null && gameObject.activeInHierarchy) StopCoroutine(running);
			running = null;
			IsTweening = false;
			CurrentTweenState = TweenState.TweenOutOrStable;
			gameObject.SetActive(active);
		}

		IEnumerator In()
		{
			IsTweening = true;
			CurrentTweenState = TweenState.TweenIn;
			yield return StartCoroutine(TweenInPanel());
			IsTweening = false;
			CurrentTweenState = TweenState.TweenOutOrStable;
			running = null;
			OnTweenInComplete();
		}

		IEnumerator Out()
		{
			IsTweening = true;
			CurrentTweenState = TweenState.TweenOutOrStable;
			yield return StartCoroutine(TweenOutPanel());
			IsTweening = false;
			running = null;
			OnTweenOutComplete();
			gameObject.SetActive(false);
		}

		void OnDisable()
		{
			running = null;
			IsTweening = false;
			CurrentTweenState = TweenState.TweenOutOrStable;
			if (gameObject.activeSelf) OnPostParentDisabled();
		}
	}

	public class UIGenericFadePanel : UIGenericPanel
	{
		public float fadeTime = 0.25f;
		protected CanvasGroup canvasGroup;

		protected override void InitPanel()
		{
			canvasGroup = GetComponent<CanvasGroup>();
			if (canvasGroup == null) canvasGroup = gameObject.AddComponent<CanvasGroup>();
		}

		protected override IEnumerator TweenInPanel()
		{
			yield return new WaitForTween(TweenTG.Tween(canvasGroup, canvasGroup.alpha, 1f, fadeTime, Easing.Mode.Linear));
		}

		protected override IEnumerator TweenOutPanel()
		{
			yield return new WaitForTween(TweenTG.Tween(canvasGroup, canvasGroup.alpha, 0f, fadeTime, Easing.Mode.Linear));
		}
	}

	public class UIGenericSlidePanel : UIGenericPanel
	{
		public float slideTime = 0.25f;
		RectTransform rect;
		Vector2 rest;

		protected virtual float Offset { get { return 0f; } }

		protected override void InitPanel()
		{
			rect = GetComponent<RectTransform>();
			if (rect != null) rest = rect.anchoredPosition;
		}

		protected override IEnumerator TweenInPanel()
		{
			if (rect == null) yield break;
			yield return new WaitForTween(TweenTG.Tween(rect, RectTransformVector2.AnchoredPosition, Axis2.Y, rest.y + Offset, rest.y, slideTime, Easing.Mode.QuintOut));
		}

		protected override IEnumerator TweenOutPanel()
		{
			if (rect == null) yield break;
			yield return new WaitForTween(TweenTG.Tween(rect, RectTransformVector2.AnchoredPosition, Axis2.Y, rect.anchoredPosition.y, rest.y + Offset, slideTime, Easing.Mode.QuadIn));
		}
	}

	public class UIGenericRootStateMachine<TSelf, TState> : MonoBehaviour where TSelf : UIGenericRootStateMachine<TSelf, TState> where TState : struct, Enum
	{
		readonly List<KeyValuePair<UIGenericPanel, TState>> panels = new List<KeyValuePair<UIGenericPanel, TState>>();

		public static TSelf Instance { get; private set; }
		public TState CurrentState { get; private set; }

		protected virtual TState DefaultState { get { return default(TState); } }
		protected virtual bool UseDefaultState { get { return false; } }

		void Awake()
		{
			Instance = (TSelf)this;
			Init();
		}

		void OnDestroy() { if (Instance == this) Instance = null; }

		protected virtual void Init()
		{
			CurrentState = UseDefaultState ? DefaultState : CurrentState;
			ShowPanels(true);
			EnterState(CurrentState);
		}

		protected void RegisterState(UIGenericPanel panel, TState state) { panels.Add(new KeyValuePair<UIGenericPanel, TState>(panel, state)); }

		public void SetState(TState state, bool instant = false)
		{
			if (EqualityComparer<TState>.Default.Equals(state, CurrentState)) return;
			ExitState(CurrentState);
			CurrentState = state;
			ShowPanels(instant);
			EnterState(state);
		}

		void ShowPanels(bool instant)
		{
			foreach (KeyValuePair<UIGenericPanel, TState> p in panels)
			{
				if (p.Key == null) continue;
				bool show = panels.Exists(q => q.Key == p.Key && EqualityComparer<TState>.Default.Equals(q.Value, CurrentState));
				if (instant) p.Key.SetActiveInstant(show); else p.Key.SetActive(show);
			}
		}

		protected virtual void EnterState(TState state) { }
		protected virtual void ExitState(TState state) { }
	}
}
