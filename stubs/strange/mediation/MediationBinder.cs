// Stand-in for StrangeIoC's mediation binder (strange.extensions.mediation.*): a view type maps to mediator types; a registered view is injected, and each mediator is added to its GameObject, injected (with the view) and registered.
using System;
using System.Collections.Generic;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.framework.api;
using strange.framework.impl;
using UnityEngine;

namespace strange.extensions.mediation.api
{
	public interface IMediationBinder
	{
		IMediationBinding Bind<T>();
	}

	public interface IMediationBinding : IBinding
	{
		IMediationBinding To<T>();
	}
}

namespace strange.extensions.mediation.impl
{
	using strange.extensions.mediation.api;

	public class MediationBinding : Binding, IMediationBinding
	{
		public MediationBinding(Type key) : base(key) { }

		public IMediationBinding To<T>() { values.Add(typeof(T)); return this; }
	}

	public class MediationBinder : IMediationBinder
	{
		readonly Dictionary<Type, MediationBinding> bindings = new Dictionary<Type, MediationBinding>();

		[Inject]
		public IInjectionBinder injectionBinder { get; set; }

		public IMediationBinding Bind<T>()
		{
			MediationBinding b = new MediationBinding(typeof(T));
			bindings[typeof(T)] = b;
			return b;
		}

		// The binding of the view's own type, else of its nearest bound base type.
		MediationBinding Find(Type viewType)
		{
			MediationBinding b;
			for (Type t = viewType; t != null; t = t.BaseType) if (bindings.TryGetValue(t, out b)) return b;
			return null;
		}

		internal void Mediate(MonoBehaviour view)
		{
			Injector injector = ((InjectionBinder)injectionBinder).injectorImpl;
			injector.InjectInto(view, null);
			MediationBinding b = Find(view.GetType());
			if (b == null) return;
			List<KeyValuePair<Type, object>> extras = new List<KeyValuePair<Type, object>>();
			extras.Add(new KeyValuePair<Type, object>(view.GetType(), view));
			if ((Type)b.key != view.GetType()) extras.Add(new KeyValuePair<Type, object>((Type)b.key, view));
			foreach (Type mt in b.values.ToArray())
			{
				if (view == null || view.gameObject.GetComponent(mt) != null) continue;
				Mediator m = view.gameObject.AddComponent(mt) as Mediator;
				if (m == null) continue;
				injector.InjectInto(m, extras);
				m.PreRegister();
				m.OnRegister();
			}
		}

		internal void Unmediate(MonoBehaviour view)
		{
			MediationBinding b = Find(view.GetType());
			if (b != null)
				foreach (Type mt in b.values.ToArray())
				{
					Mediator m = view.gameObject.GetComponent(mt) as Mediator;
					if (m != null) m.OnRemove();
				}
			((InjectionBinder)injectionBinder).injectorImpl.Uninject(view);
		}
	}
}
