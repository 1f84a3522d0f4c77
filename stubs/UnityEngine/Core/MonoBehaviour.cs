// Stand-in for UnityEngine.MonoBehaviour (engine): script base; messages are called by the runner (Engine), plus coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started, m_onEnableCalled;
		internal List<Coroutine> m_coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator e = Engine.CallMethod(this, methodName, value, true) as IEnumerator;
			if (e == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Engine.StartCoroutine(this, e, methodName);
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in m_coroutines.ToArray()) if (c.m_root == routine) c.Stop(); }
		public void StopCoroutine(string methodName) { foreach (Coroutine c in m_coroutines.ToArray()) if (c.m_method == methodName) c.Stop(); }
		public void StopAllCoroutines() { foreach (Coroutine c in m_coroutines.ToArray()) c.Stop(); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
		public bool IsInvoking() { return Engine.IsInvoking(this, null); }
		public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }
	}
}
