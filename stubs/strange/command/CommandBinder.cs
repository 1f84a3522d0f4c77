// Stand-in for StrangeIoC's command binders (strange.extensions.command.impl): a key (for SignalCommandBinder: a signal instance) maps to command types, run one after another or as a sequence; each command is made, injected, executed.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.signal.impl;
using strange.framework.impl;

namespace strange.extensions.command.impl
{
	public class CommandBinding : Binding, ICommandBinding
	{
		internal bool sequence, once, pooled;

		public CommandBinding(object key) : base(key) { }

		public ICommandBinding To<T>() { values.Add(typeof(T)); return this; }
		public ICommandBinding InSequence() { sequence = true; return this; }
		public ICommandBinding Once() { once = true; return this; }
		public ICommandBinding Pooled() { pooled = true; return this; }
	}

	public class CommandBinder : ICommandBinder
	{
		readonly Dictionary<object, CommandBinding> bindings = new Dictionary<object, CommandBinding>();
		readonly Dictionary<Type, Stack<Command>> pools = new Dictionary<Type, Stack<Command>>();

		[Inject]
		public IInjectionBinder injectionBinder { get; set; }

		public virtual ICommandBinding Bind<T>() { return Bind(typeof(T)); }
		public virtual ICommandBinding Bind(object key)
		{
			CommandBinding b = new CommandBinding(key);
			bindings[key] = b;
			return b;
		}
		public virtual ICommandBinding GetBinding<T>() { return Find(typeof(T)); }
		public virtual void Unbind(object key) { bindings.Remove(key); }

		internal CommandBinding Find(object key)
		{
			CommandBinding b;
			return key != null && bindings.TryGetValue(key, out b) ? b : null;
		}

		// The values are injected into each command's [Inject] properties of their declared types (ahead of the bindings).
		internal void ReactTo(object key, List<Type> types, object[] values)
		{
			CommandBinding b = Find(key);
			if (b == null || b.values.Count == 0) return;
			List<KeyValuePair<Type, object>> extras = new List<KeyValuePair<Type, object>>();
			for (int i = 0; i < types.Count; i++)
			{
				if (extras.Exists(e => e.Key == types[i])) throw new InjectionException("A signal bound to commands cannot carry two values of type " + types[i] + " (" + key.GetType() + ")");
				extras.Add(new KeyValuePair<Type, object>(types[i], values[i]));
			}
			if (b.once) Unbind(key);
			if (b.sequence) Run(b, 0, extras);
			else for (int i = 0, n = b.values.Count; i < n; i++) Run(b, i, extras);
		}

		void Run(CommandBinding b, int index, List<KeyValuePair<Type, object>> extras)
		{
			Type t = b.values[index];
			Command c = null;
			Stack<Command> pool;
			if (b.pooled && pools.TryGetValue(t, out pool) && pool.Count > 0) { c = pool.Pop(); c.Restore(); }
			else
			{
				InjectionBinder ib = (InjectionBinder)injectionBinder;
				c = ib.injectorImpl.Create(t) as Command;
				if (c == null) throw new InjectionException(t + " is bound as a command but is not a Command");
			}
			c.m_binder = this;
			c.m_binding = b;
			c.m_index = index;
			int use = ++c.m_use;
			c.m_extras = extras;
			((InjectionBinder)injectionBinder).injectorImpl.InjectInto(c, extras);
			c.Execute();
			if (c.m_use == use && !c.m_retain && !c.m_done) Finish(c);
		}

		internal void Finish(Command c)
		{
			if (c.m_done || c.m_binding == null) return;
			c.m_done = true;
			CommandBinding b = c.m_binding;
			List<KeyValuePair<Type, object>> extras = c.m_extras;
			int next = c.m_index + 1;
			if (b.pooled)
			{
				Stack<Command> pool;
				if (!pools.TryGetValue(c.GetType(), out pool)) pools[c.GetType()] = pool = new Stack<Command>();
				pool.Push(c);
			}
			if (b.sequence && !c.m_cancelled && !c.m_failed && next < b.values.Count) Run(b, next, extras);
		}
	}

	public class SignalCommandBinder : CommandBinder
	{
		// Binding a signal type also binds the signal as an injectable singleton of this context, if it is not bound yet.
		public override ICommandBinding Bind<T>() { return Bind(SignalOf(typeof(T))); }
		public override ICommandBinding Bind(object key)
		{
			ICommandBinding b = base.Bind(key);
			BaseSignal s = key as BaseSignal;
			if (s != null) s.AddCommandListener(OnSignal);
			return b;
		}
		public override ICommandBinding GetBinding<T>() { return injectionBinder.GetBinding(typeof(T)) == null ? null : Find(injectionBinder.GetInstance(typeof(T))); }
		public override void Unbind(object key)
		{
			base.Unbind(key);
			BaseSignal s = key as BaseSignal;
			if (s != null) s.RemoveCommandListener(OnSignal);
		}

		object SignalOf(Type t)
		{
			if (injectionBinder.GetBinding(t) == null) injectionBinder.Bind(t).ToSingleton();
			return injectionBinder.GetInstance(t);
		}

		void OnSignal(BaseSignal signal, object[] values) { ReactTo(signal, signal.GetTypes(), values); }
	}
}
