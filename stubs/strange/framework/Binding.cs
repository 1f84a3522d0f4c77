// Stand-in for StrangeIoC's framework binding (strange.framework.*): a key mapped to a list of values, base of the command and mediation bindings.
using System;
using System.Collections.Generic;

namespace strange.framework.api
{
	public interface IBinding
	{
		object key { get; }
	}
}

namespace strange.framework.impl
{
	using strange.framework.api;

	public class Binding : IBinding
	{
		internal readonly List<Type> values = new List<Type>();

		public Binding(object key) { this.key = key; }

		public object key { get; private set; }
	}
}
