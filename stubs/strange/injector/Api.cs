// Stand-in for StrangeIoC's injector api (strange.extensions.injector.api): binder, binding, injector and scope.
using System;
using strange.framework.api;

namespace strange.extensions.injector.api
{
	public enum InjectionBindingScope
	{
		SINGLE_CONTEXT,
		CROSS_CONTEXT,
	}

	public interface IInjectionBinder
	{
		IInjector injector { get; }
		IInjectionBinding Bind<T>();
		IInjectionBinding Bind(Type type);
		IInjectionBinding GetBinding<T>();
		IInjectionBinding GetBinding(Type type);
		T GetInstance<T>();
		object GetInstance(Type type);
		void Unbind<T>();
		void Unbind(Type type);
	}

	public interface IInjectionBinding : IBinding
	{
		IInjectionBinding To<T>();
		IInjectionBinding To(object o);
		IInjectionBinding ToValue(object o);
		IInjectionBinding ToSingleton();
		IInjectionBinding ToName(object name);
		IInjectionBinding CrossContext();
	}

	public interface IInjector
	{
		object Inject(object target);
		object Inject(object target, bool attemptConstructorInjection);
	}
}
