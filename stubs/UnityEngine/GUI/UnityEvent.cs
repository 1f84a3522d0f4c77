// Stand-in for UnityEngine.Events (engine): UnityAction delegates and UnityEvent with 0..3 arguments; listeners are
// kept in order and called by Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

	[Serializable]
	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> m_Listeners = new List<Delegate>();

		internal void Add(Delegate d) { if (d != null) m_Listeners.Add(d); }
		/// <summary>
		/// This stub drops only the last matching registration. Unity's RemoveListener drops every
		/// match.
		/// </summary>
		internal void Remove(Delegate d) { int i = m_Listeners.LastIndexOf(d); if (i >= 0) m_Listeners.RemoveAt(i); }
		internal Delegate[] Snapshot() { return m_Listeners.ToArray(); }
		public void RemoveAllListeners() { m_Listeners.Clear(); }
		/// <summary>
		/// Always 0 here. Unity counts the listeners set in the Inspector.
		/// </summary>
		public int GetPersistentEventCount() { return 0; }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }
		public void Invoke() { foreach (Delegate d in Snapshot()) ((UnityAction)d)(); }
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }
		public void Invoke(T0 arg0) { foreach (Delegate d in Snapshot()) ((UnityAction<T0>)d)(arg0); }
	}

	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
		public void Invoke(T0 arg0, T1 arg1) { foreach (Delegate d in Snapshot()) ((UnityAction<T0, T1>)d)(arg0, arg1); }
	}

	public class UnityEvent<T0, T1, T2> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1, T2> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1, T2> call) { Remove(call); }
		public void Invoke(T0 arg0, T1 arg1, T2 arg2) { foreach (Delegate d in Snapshot()) ((UnityAction<T0, T1, T2>)d)(arg0, arg1, arg2); }
	}
}
