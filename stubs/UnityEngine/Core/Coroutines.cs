// Stand-in for UnityEngine's yield instructions and async operations (engine): what a coroutine waits on, resumed by the runner (Engine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_root;
		internal string m_method;
		internal Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal object m_wait;
		internal float m_waitUntil;
		internal bool m_done;

		internal void Stop()
		{
			m_done = true;
			if (m_owner != null) m_owner.m_coroutines.Remove(this);
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		float m_until;
		public WaitForSecondsRealtime(float time) { m_until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_until; } }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_isDone;
		internal float m_progress;
		public bool isDone { get { return m_isDone; } }
		public float progress { get { return m_isDone ? 1f : m_progress; } }
		internal void Finish()
		{
			if (m_isDone) return;
			m_isDone = true;
			m_progress = 1f;
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object m_asset;
		public Object asset { get { return m_asset; } }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		internal Object m_asset;
		public Object asset { get { return m_asset; } }
	}
}
