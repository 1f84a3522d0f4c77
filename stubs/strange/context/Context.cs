// Stand-in for StrangeIoC's contexts (strange.extensions.context.impl): the first context made is firstContext and owns the cross-context binder that later contexts share; Start maps the bindings and mediates the views under the context view.
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.implicitBind.api;
using strange.extensions.implicitBind.impl;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace strange.extensions.context.impl
{
	public class Context : IContext
	{
		public static IContext firstContext;

		public Context() { }

		// A context whose first context has lost its view (destroyed) becomes the first context itself.
		public Context(MonoBehaviour view, bool autoStartup)
		{
			if (firstContext == null || firstContext.GetContextView() == null) firstContext = this;
			else firstContext.AddContext(this);
			// autoStartup is ignored and this constructor never calls Start, unlike StrangeIoC,
			// which starts the context when it is true.
			contextView = view.gameObject;
			addCoreComponents();
		}

		public GameObject contextView { get; set; }
		public IInjectionBinder injectionBinder { get; set; } = new InjectionBinder();

		public GameObject GetContextView() { return contextView; }

		protected virtual void addCoreComponents()
		{
			InjectionBinder binder = (InjectionBinder)injectionBinder;
			if (firstContext == this) binder.CrossContextBinder = new InjectionBinder { fallback = binder };
			injectionBinder.Bind<IInjectionBinder>().ToValue(injectionBinder);
			injectionBinder.Bind<GameObject>().ToValue(contextView).ToName(ContextKeys.CONTEXT_VIEW);
			injectionBinder.Bind<IEventDispatcher>().To<EventDispatcher>().ToSingleton().ToName(ContextKeys.CONTEXT_DISPATCHER);
		}

		public virtual IContext Start()
		{
			instantiateCoreComponents();
			mapBindings();
			postBindings();
			return this;
		}

		protected virtual void instantiateCoreComponents() { }
		protected virtual void mapBindings() { }
		protected virtual void postBindings() { }

		public virtual IContext AddContext(IContext context)
		{
			Context c = context as Context;
			if (c != null) ((InjectionBinder)c.injectionBinder).CrossContextBinder = ((InjectionBinder)injectionBinder).CrossContextBinder;
			return this;
		}

		// Removing the first context only forgets it; any other context gets OnRemove.
		public virtual IContext RemoveContext(IContext context)
		{
			if (context == firstContext) firstContext = null;
			else context.OnRemove();
			return this;
		}

		public virtual void OnRemove() { }
		public virtual void AddView(object view) { }
		public virtual void RemoveView(object view) { }
	}

	public class MVCSContext : Context
	{
		readonly List<object> m_early = new List<object>();

		public MVCSContext() : base() { }
		public MVCSContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup) { }

		public ICommandBinder commandBinder { get; set; }
		public IMediationBinder mediationBinder { get; set; }
		public IImplicitBinder implicitBinder { get; set; }

		protected override void addCoreComponents()
		{
			base.addCoreComponents();
			injectionBinder.Bind<ICommandBinder>().To<CommandBinder>().ToSingleton();
			injectionBinder.Bind<IMediationBinder>().To<MediationBinder>().ToSingleton();
			injectionBinder.Bind<IImplicitBinder>().To<ImplicitBinder>().ToSingleton();
		}

		protected override void instantiateCoreComponents()
		{
			commandBinder = injectionBinder.GetInstance<ICommandBinder>();
			mediationBinder = injectionBinder.GetInstance<IMediationBinder>();
			implicitBinder = injectionBinder.GetInstance<IImplicitBinder>();
		}

		// Views that registered before the bindings existed, and every unregistered View under the context view (inactive ones too), are mediated now.
		protected override void postBindings()
		{
			MediationBinder mb = (MediationBinder)mediationBinder;
			foreach (object v in m_early.ToArray()) mb.Mediate((MonoBehaviour)v);
			m_early.Clear();
			if (contextView == null) return;
			foreach (View v in contextView.GetComponentsInChildren<View>(true))
				if (!v.registeredWithContext) v.Register(this);
		}

		public override void AddView(object view)
		{
			if (mediationBinder == null) m_early.Add(view);
			else ((MediationBinder)mediationBinder).Mediate((MonoBehaviour)view);
		}

		public override void RemoveView(object view)
		{
			m_early.Remove(view);
			if (mediationBinder != null) ((MediationBinder)mediationBinder).Unmediate((MonoBehaviour)view);
		}
	}

	public class ContextView : MonoBehaviour
	{
		public IContext context { get; set; }

		protected virtual void OnDestroy()
		{
			if (context != null && Context.firstContext != null) Context.firstContext.RemoveContext(context);
		}
	}
}
