// Stand-in for StrangeIoC's Command (strange.extensions.command.impl): Execute runs once per trigger; Retain holds it (and its sequence) until Release; Fail and Cancel end it and stop the sequence.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.injector.api;
using strange.extensions.pool.api;

namespace strange.extensions.command.impl
{
	public class Command : IPoolable
	{
		internal CommandBinder m_binder;
		internal CommandBinding m_binding;
		internal List<KeyValuePair<Type, object>> m_extras;
		internal int m_index, m_use;
		internal bool m_retain, m_cancelled, m_failed, m_done;

		[Inject]
		public IInjectionBinder injectionBinder { get; set; }

		[Inject]
		public ICommandBinder commandBinder { get; set; }

		public virtual void Execute() { }

		public void Retain() { m_retain = true; }

		public virtual void Release()
		{
			m_retain = false;
			if (m_binder != null) m_binder.Finish(this);
		}

		public void Fail()
		{
			m_failed = true;
			m_retain = false;
			if (m_binder != null) m_binder.Finish(this);
		}

		public void Cancel()
		{
			m_cancelled = true;
			if (m_retain && m_binder != null) { m_retain = false; m_binder.Finish(this); }
		}

		public void Restore()
		{
			m_retain = m_cancelled = m_failed = m_done = false;
			m_extras = null;
			m_binding = null;
		}
	}
}
