// Stand-in for StrangeIoC's injection attributes (global namespace): [Inject], [Inject(name)], [PostConstruct], [Deconstruct], [Implements].
using System;
using strange.extensions.injector.api;

[AttributeUsage(AttributeTargets.Property)]
public class InjectAttribute : Attribute
{
	public InjectAttribute() { }
	public InjectAttribute(object n) { name = n; }
	public object name { get; set; }
}

[AttributeUsage(AttributeTargets.Method)]
public class PostConstructAttribute : Attribute
{
}

[AttributeUsage(AttributeTargets.Method)]
public class DeconstructAttribute : Attribute
{
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class ImplementsAttribute : Attribute
{
	public ImplementsAttribute(InjectionBindingScope scope) { this.scope = scope; }
	public ImplementsAttribute(Type t, InjectionBindingScope scope) { defaultInterface = t; this.scope = scope; }
	public Type defaultInterface { get; set; }
	public InjectionBindingScope scope { get; set; }
}
