// Stand-in for StrangeIoC's signals (strange.extensions.signal.impl): typed listener lists; Dispatch calls the listeners, then the once-listeners, then the command binders bound to the signal.
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.impl
{
	public class BaseSignal
	{
		Action<BaseSignal, object[]> m_binders;

		internal void AddCommandListener(Action<BaseSignal, object[]> callback) { m_binders = AddUnique(m_binders, callback); }
		internal void RemoveCommandListener(Action<BaseSignal, object[]> callback) { m_binders -= callback; }

		public virtual List<Type> GetTypes() { return new List<Type>(); }

		protected void DispatchToBinders(object[] args)
		{
			if (m_binders != null) m_binders(this, args);
		}

		protected static D AddUnique<D>(D list, D callback) where D : Delegate
		{
			if (callback == null || (list != null && Array.IndexOf(list.GetInvocationList(), callback) >= 0)) return list;
			return (D)Delegate.Combine(list, callback);
		}
	}

	public class Signal : BaseSignal
	{
		Action m_listeners, m_once;

		public void AddListener(Action callback) { m_listeners = AddUnique(m_listeners, callback); }
		public void AddOnce(Action callback) { m_once = AddUnique(m_once, callback); }
		public void RemoveListener(Action callback) { m_listeners -= callback; m_once -= callback; }
		public void RemoveAllListeners() { m_listeners = null; m_once = null; }

		public void Dispatch()
		{
			if (m_listeners != null) m_listeners();
			Action once = m_once;
			m_once = null;
			if (once != null) once();
			DispatchToBinders(new object[0]);
		}
	}

	public class Signal<T> : BaseSignal
	{
		Action<T> m_listeners, m_once;

		public void AddListener(Action<T> callback) { m_listeners = AddUnique(m_listeners, callback); }
		public void AddOnce(Action<T> callback) { m_once = AddUnique(m_once, callback); }
		public void RemoveListener(Action<T> callback) { m_listeners -= callback; m_once -= callback; }
		public void RemoveAllListeners() { m_listeners = null; m_once = null; }
		public override List<Type> GetTypes() { return new List<Type> { typeof(T) }; }

		public void Dispatch(T a)
		{
			if (m_listeners != null) m_listeners(a);
			Action<T> once = m_once;
			m_once = null;
			if (once != null) once(a);
			DispatchToBinders(new object[] { a });
		}
	}

	public class Signal<T, U> : BaseSignal
	{
		Action<T, U> m_listeners, m_once;

		public void AddListener(Action<T, U> callback) { m_listeners = AddUnique(m_listeners, callback); }
		public void AddOnce(Action<T, U> callback) { m_once = AddUnique(m_once, callback); }
		public void RemoveListener(Action<T, U> callback) { m_listeners -= callback; m_once -= callback; }
		public void RemoveAllListeners() { m_listeners = null; m_once = null; }
		public override List<Type> GetTypes() { return new List<Type> { typeof(T), typeof(U) }; }

		public void Dispatch(T a, U b)
		{
			if (m_listeners != null) m_listeners(a, b);
			Action<T, U> once = m_once;
			m_once = null;
			if (once != null) once(a, b);
			DispatchToBinders(new object[] { a, b });
		}
	}

	public class Signal<T, U, V> : BaseSignal
	{
		Action<T, U, V> m_listeners, m_once;

		public void AddListener(Action<T, U, V> callback) { m_listeners = AddUnique(m_listeners, callback); }
		public void AddOnce(Action<T, U, V> callback) { m_once = AddUnique(m_once, callback); }
		public void RemoveListener(Action<T, U, V> callback) { m_listeners -= callback; m_once -= callback; }
		public void RemoveAllListeners() { m_listeners = null; m_once = null; }
		public override List<Type> GetTypes() { return new List<Type> { typeof(T), typeof(U), typeof(V) }; }

		public void Dispatch(T a, U b, V c)
		{
			if (m_listeners != null) m_listeners(a, b, c);
			Action<T, U, V> once = m_once;
			m_once = null;
			if (once != null) once(a, b, c);
			DispatchToBinders(new object[] { a, b, c });
		}
	}

	public class Signal<T, U, V, W> : BaseSignal
	{
		Action<T, U, V, W> m_listeners, m_once;

		public void AddListener(Action<T, U, V, W> callback) { m_listeners = AddUnique(m_listeners, callback); }
		public void AddOnce(Action<T, U, V, W> callback) { m_once = AddUnique(m_once, callback); }
		public void RemoveListener(Action<T, U, V, W> callback) { m_listeners -= callback; m_once -= callback; }
		public void RemoveAllListeners() { m_listeners = null; m_once = null; }
		public override List<Type> GetTypes() { return new List<Type> { typeof(T), typeof(U), typeof(V), typeof(W) }; }

		public void Dispatch(T a, U b, V c, W d)
		{
			if (m_listeners != null) m_listeners(a, b, c, d);
			Action<T, U, V, W> once = m_once;
			m_once = null;
			if (once != null) once(a, b, c, d);
			DispatchToBinders(new object[] { a, b, c, d });
		}
	}
}
