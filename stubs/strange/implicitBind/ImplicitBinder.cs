// Stand-in for StrangeIoC's implicit binder (strange.extensions.implicitBind.*): binds the [Implements] classes of the given namespaces, found by reflection in all loaded assemblies.
using System;
using System.Linq;
using System.Reflection;
using strange.extensions.injector.api;

namespace strange.extensions.implicitBind.api
{
	public interface IImplicitBinder
	{
		void ScanForAnnotatedClasses(string[] usingNamespaces);
	}
}

namespace strange.extensions.implicitBind.impl
{
	using strange.extensions.implicitBind.api;

	public class ImplicitBinder : IImplicitBinder
	{
		[Inject]
		public IInjectionBinder injectionBinder { get; set; }

		// Each class becomes a singleton under itself or under the interface it names; an existing binding is kept (explicit bindings win).
		public void ScanForAnnotatedClasses(string[] usingNamespaces)
		{
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = asm.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				foreach (Type t in types)
				{
					if (t.IsAbstract || t.Namespace == null || !usingNamespaces.Any(ns => t.Namespace == ns || t.Namespace.StartsWith(ns + "."))) continue;
					foreach (ImplementsAttribute a in t.GetCustomAttributes(typeof(ImplementsAttribute), false))
					{
						Type key = a.defaultInterface ?? t;
						if (injectionBinder.GetBinding(key) != null) continue;
						IInjectionBinding b = injectionBinder.Bind(key).To(t).ToSingleton();
						if (a.scope == InjectionBindingScope.CROSS_CONTEXT) b.CrossContext();
					}
				}
			}
		}
	}
}
