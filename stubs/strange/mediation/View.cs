// Stand-in for StrangeIoC's View (strange.extensions.mediation.impl): on Awake (and again on Start) registers with the context of its nearest ContextView up the hierarchy (on Start, failing that, the first context); unregisters on OnDestroy.
using System;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;

namespace strange.extensions.mediation.impl
{
	public class View : MonoBehaviour
	{
		internal IContext m_context;

		public bool registeredWithContext { get; set; }

		protected virtual void Awake()
		{
			if (!registeredWithContext) bubbleToContext(false);
		}

		protected virtual void Start()
		{
			if (!registeredWithContext) bubbleToContext(true);
		}

		// Registers now (e.g. a view whose object is still inactive, so Awake has not run).
		public void AttemptRegister()
		{
			if (!registeredWithContext) bubbleToContext(true);
		}

		protected virtual void OnDestroy()
		{
			IContext c = m_context;
			m_context = null;
			if (c != null) c.RemoveView(this);
		}

		// A ContextView whose context is not made yet registers this view when its context starts. A view whose type
		// implements the game's IExplicitRootContext goes to the ContextView of the type its GetContextType names.
		void bubbleToContext(bool finalTry)
		{
			ContextView cv = ExplicitContextView();
			for (Transform t = transform; cv == null && t != null; t = t.parent) cv = t.GetComponent<ContextView>();
			if (cv != null)
			{
				if (cv.context != null) Register(cv.context);
				return;
			}
			if (finalTry && Context.firstContext != null) Register(Context.firstContext);
		}

		ContextView ExplicitContextView()
		{
			foreach (Type i in GetType().GetInterfaces())
			{
				if (i.Name != "IExplicitRootContext" || i.GetProperty("GetContextType") == null) continue;
				Type t = i.GetProperty("GetContextType").GetValue(this) as Type;
				if (t != null) return FindObjectOfType(t) as ContextView;
			}
			return null;
		}

		internal void Register(IContext context)
		{
			registeredWithContext = true;
			m_context = context;
			context.AddView(this);
		}
	}
}
