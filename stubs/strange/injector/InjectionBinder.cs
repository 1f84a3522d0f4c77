// Stand-in for StrangeIoC's injection binder (strange.extensions.injector.impl): keeps the bindings of one context by (type, name); a miss falls through to the shared cross-context binder.
using System;
using System.Collections.Generic;
using strange.extensions.injector.api;

namespace strange.extensions.injector.impl
{
	public class InjectionException : Exception
	{
		public InjectionException(string message) : base(message) { }
	}

	public class InjectionBinder : IInjectionBinder
	{
		readonly Dictionary<(Type, object), InjectionBinding> bindings = new Dictionary<(Type, object), InjectionBinding>();
		readonly Injector m_injector;

		// The binder shared by all contexts (null in the shared binder itself).
		internal InjectionBinder CrossContextBinder;
		// For the shared binder: the first context's binder, which its instances also draw from.
		internal InjectionBinder fallback;

		public InjectionBinder() { m_injector = new Injector(this); }

		public IInjector injector { get { return m_injector; } }
		internal Injector injectorImpl { get { return m_injector; } }

		public IInjectionBinding Bind<T>() { return Bind(typeof(T)); }
		public IInjectionBinding Bind(Type type)
		{
			InjectionBinding b = new InjectionBinding(this, type);
			bindings[(type, null)] = b;
			return b;
		}

		public IInjectionBinding GetBinding<T>() { return GetBinding(typeof(T), null); }
		public IInjectionBinding GetBinding(Type type) { return GetBinding(type, null); }
		internal InjectionBinding GetBinding(Type type, object name)
		{
			InjectionBinding b = GetLocal(type, name);
			if (b == null && CrossContextBinder != null) b = CrossContextBinder.GetLocal(type, name);
			if (b == null && fallback != null) b = fallback.GetLocal(type, name);
			return b;
		}
		internal InjectionBinding GetLocal(Type type, object name)
		{
			InjectionBinding b;
			return bindings.TryGetValue((type, name), out b) ? b : null;
		}

		public T GetInstance<T>() { return (T)GetInstance(typeof(T)); }
		public object GetInstance(Type type) { return GetInstance(type, null); }
		internal object GetInstance(Type type, object name)
		{
			InjectionBinding b = GetBinding(type, name);
			if (b == null) throw new InjectionException("InjectionBinder has no binding for " + type + (name != null ? " named " + name : ""));
			return b.GetInstance();
		}

		public void Unbind<T>() { Unbind(typeof(T)); }
		public void Unbind(Type type)
		{
			if (!bindings.Remove((type, null)) && CrossContextBinder != null) CrossContextBinder.bindings.Remove((type, null));
		}

		internal void Move(InjectionBinding b, InjectionBinder to, object name)
		{
			InjectionBinding cur;
			if (bindings.TryGetValue((b.type, b.name), out cur) && cur == b) bindings.Remove((b.type, b.name));
			b.binder = to;
			b.name = name;
			to.bindings[(b.type, name)] = b;
		}
	}

	public class InjectionBinding : IInjectionBinding
	{
		internal InjectionBinder binder;
		internal readonly Type type;
		internal object name;
		Type concrete;
		object value;
		bool hasValue, singleton, injected;

		internal InjectionBinding(InjectionBinder binder, Type type) { this.binder = binder; this.type = type; }

		public object key { get { return type; } }

		public IInjectionBinding To<T>() { return To(typeof(T)); }
		public IInjectionBinding To(object o)
		{
			if (o is Type t) { concrete = t; return this; }
			return ToValue(o);
		}
		public IInjectionBinding ToValue(object o) { value = o; hasValue = true; injected = false; return this; }
		public IInjectionBinding ToSingleton() { singleton = true; return this; }
		public IInjectionBinding ToName(object n) { binder.Move(this, binder, n); return this; }
		public IInjectionBinding CrossContext()
		{
			if (binder.CrossContextBinder != null) binder.Move(this, binder.CrossContextBinder, name);
			return this;
		}

		// A value is injected once, when first handed out; a singleton is made and injected once; otherwise each request gets a new injected instance.
		internal object GetInstance()
		{
			Injector inj = binder.injectorImpl;
			if (hasValue)
			{
				if (!injected) { injected = true; if (value != null) inj.InjectInto(value, null); }
				return value;
			}
			if (singleton && injected) return value;
			object o = inj.Create(concrete ?? type);
			if (singleton) { value = o; injected = true; }
			inj.InjectInto(o, null);
			return o;
		}
	}
}
