// Stand-in for StrangeIoC's injector (strange.extensions.injector.impl): makes instances (shortest constructor) and fills their [Inject] properties, then calls [PostConstruct]; [Deconstruct] on removal.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using strange.extensions.injector.api;

namespace strange.extensions.injector.impl
{
	public class Injector : IInjector
	{
		class Info
		{
			public readonly List<KeyValuePair<PropertyInfo, object>> props = new List<KeyValuePair<PropertyInfo, object>>();
			public readonly List<MethodInfo> post = new List<MethodInfo>(), decon = new List<MethodInfo>();
		}

		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, Info> s_info = new Dictionary<Type, Info>();
		readonly InjectionBinder binder;

		internal Injector(InjectionBinder binder) { this.binder = binder; }

		public object Inject(object target) { return Inject(target, true); }
		public object Inject(object target, bool attemptConstructorInjection) { InjectInto(target, null); return target; }

		internal object Create(Type type)
		{
			if (type.IsAbstract || type.IsInterface) throw new InjectionException("Cannot instantiate " + type + ": bind it to a concrete type");
			ConstructorInfo ctor = type.GetConstructors().OrderBy(c => c.GetParameters().Length).FirstOrDefault();
			if (ctor == null) return Activator.CreateInstance(type, true);
			return ctor.Invoke(ctor.GetParameters().Select(p => binder.GetInstance(p.ParameterType)).ToArray());
		}

		// extras: values given by type for this injection only (a signal's values, a mediator's view); they come before the bindings.
		internal void InjectInto(object target, List<KeyValuePair<Type, object>> extras)
		{
			Info info = GetInfo(target.GetType());
			foreach (KeyValuePair<PropertyInfo, object> p in info.props)
				p.Key.SetValue(target, Resolve(p.Key.PropertyType, p.Value, extras, target));
			foreach (MethodInfo m in info.post) Call(m, target);
		}

		static void Call(MethodInfo m, object target)
		{
			try { m.Invoke(target, null); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw(); }
		}

		internal void Uninject(object target)
		{
			foreach (MethodInfo m in GetInfo(target.GetType()).decon) Call(m, target);
		}

		object Resolve(Type type, object name, List<KeyValuePair<Type, object>> extras, object target)
		{
			if (name == null && extras != null)
				foreach (KeyValuePair<Type, object> e in extras) if (e.Key == type) return e.Value;
			InjectionBinding b = binder.GetBinding(type, name);
			if (b != null) return b.GetInstance();
			if (name == null && extras != null)
				foreach (KeyValuePair<Type, object> e in extras) if (type.IsAssignableFrom(e.Key)) return e.Value;
			throw new InjectionException("Injector has no binding for " + type + (name != null ? " named " + name : "") + " needed by " + target.GetType());
		}

		static Info GetInfo(Type type)
		{
			Info info;
			if (s_info.TryGetValue(type, out info)) return info;
			info = new Info();
			HashSet<string> props = new HashSet<string>(), methods = new HashSet<string>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (PropertyInfo p in t.GetProperties(Flags))
				{
					if (!props.Add(p.Name)) continue;
					InjectAttribute a = (InjectAttribute)Attribute.GetCustomAttribute(p, typeof(InjectAttribute), true);
					if (a != null && p.CanWrite) info.props.Add(new KeyValuePair<PropertyInfo, object>(p, a.name));
				}
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					// A hidden or overridden method is called through the most derived one only.
					string sig = m.Name + "(" + string.Join(",", m.GetParameters().Select(x => x.ParameterType.FullName)) + ")";
					if (!methods.Add(sig)) continue;
					if (m.IsDefined(typeof(PostConstructAttribute), true)) info.post.Insert(0, m);
					if (m.IsDefined(typeof(DeconstructAttribute), true)) info.decon.Insert(0, m);
				}
			}
			s_info[type] = info;
			return info;
		}
	}
}
