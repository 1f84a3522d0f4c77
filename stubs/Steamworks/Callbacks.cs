// Stand-in for Steamworks.NET's Callback<T> and CallResult<T> (Steamworks): results posted by the stand-in client are delivered on SteamAPI.RunCallbacks().
using System;
using System.Collections.Generic;

namespace Steamworks
{
	internal static class CallbackDispatcher
	{
		struct Pending
		{
			public object Payload;
			public SteamAPICall_t Call;
		}

		static readonly object sync = new object();
		static readonly List<Pending> pending = new List<Pending>();
		static readonly List<object> callbacks = new List<object>();
		static readonly Dictionary<SteamAPICall_t, object> callResults = new Dictionary<SteamAPICall_t, object>();
		static ulong nextCall;

		public static void Post<T>(T payload) where T : struct
		{
			lock (sync) pending.Add(new Pending { Payload = payload, Call = SteamAPICall_t.Invalid });
		}

		public static SteamAPICall_t PostCallResult<T>(T payload) where T : struct
		{
			lock (sync)
			{
				SteamAPICall_t call = new SteamAPICall_t(++nextCall);
				pending.Add(new Pending { Payload = payload, Call = call });
				return call;
			}
		}

		public static void Register(object callback) { lock (sync) if (!callbacks.Contains(callback)) callbacks.Add(callback); }
		public static void Unregister(object callback) { lock (sync) callbacks.Remove(callback); }
		public static void SetCallResult(SteamAPICall_t call, object callResult) { lock (sync) callResults[call] = callResult; }
		public static void ClearCallResult(SteamAPICall_t call, object callResult)
		{
			lock (sync)
			{
				object cur;
				if (callResults.TryGetValue(call, out cur) && cur == callResult) callResults.Remove(call);
			}
		}

		public static void Run()
		{
			Pending[] batch;
			lock (sync) { batch = pending.ToArray(); pending.Clear(); }
			foreach (Pending p in batch)
			{
				if (p.Call != SteamAPICall_t.Invalid)
				{
					object cr;
					lock (sync)
					{
						if (!callResults.TryGetValue(p.Call, out cr)) continue;
						callResults.Remove(p.Call);
					}
					((ICallResultTarget)cr).Deliver(p.Call, p.Payload);
				}
				else
				{
					object[] targets;
					lock (sync) targets = callbacks.ToArray();
					foreach (object t in targets) ((ICallbackTarget)t).Deliver(p.Payload);
				}
			}
		}

		public static void Clear()
		{
			lock (sync) { pending.Clear(); callResults.Clear(); }
		}
	}

	internal interface ICallbackTarget
	{
		void Deliver(object payload);
	}

	internal interface ICallResultTarget
	{
		void Deliver(SteamAPICall_t call, object payload);
	}

	public sealed class Callback<T> : ICallbackTarget, IDisposable where T : struct
	{
		public delegate void DispatchDelegate(T param);

		event DispatchDelegate m_Func;

		public static Callback<T> Create(DispatchDelegate func) { return new Callback<T>(func); }

		public Callback(DispatchDelegate func, bool bGameServer = false) { Register(func); }

		public void Register(DispatchDelegate func)
		{
			if (func == null) throw new ArgumentNullException("func");
			m_Func = func;
			CallbackDispatcher.Register(this);
		}

		public void Unregister() { CallbackDispatcher.Unregister(this); }
		public void Dispose() { Unregister(); }

		void ICallbackTarget.Deliver(object payload)
		{
			if (payload is T && m_Func != null) m_Func((T)payload);
		}
	}

	public sealed class CallResult<T> : ICallResultTarget, IDisposable where T : struct
	{
		public delegate void APIDispatchDelegate(T param, bool bIOFailure);

		event APIDispatchDelegate m_Func;
		SteamAPICall_t m_hAPICall = SteamAPICall_t.Invalid;

		public static CallResult<T> Create(APIDispatchDelegate func = null) { return new CallResult<T>(func); }

		public CallResult(APIDispatchDelegate func = null) { m_Func = func; }


		public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
		{
			if (func != null) m_Func = func;
			if (m_Func == null) throw new Exception("CallResult function was null, you must either set it in the CallResult Constructor or via Set()");
			if (m_hAPICall != SteamAPICall_t.Invalid) CallbackDispatcher.ClearCallResult(m_hAPICall, this);
			m_hAPICall = hAPICall;
			if (hAPICall != SteamAPICall_t.Invalid) CallbackDispatcher.SetCallResult(hAPICall, this);
		}

		public bool IsActive() { return m_hAPICall != SteamAPICall_t.Invalid; }

		public void Cancel()
		{
			if (m_hAPICall != SteamAPICall_t.Invalid) CallbackDispatcher.ClearCallResult(m_hAPICall, this);
			m_hAPICall = SteamAPICall_t.Invalid;
		}

		public void Dispose() { Cancel(); }

		void ICallResultTarget.Deliver(SteamAPICall_t call, object payload)
		{
			if (call != m_hAPICall) return;
			m_hAPICall = SteamAPICall_t.Invalid;
			if (payload is T && m_Func != null) m_Func((T)payload, false);
		}
	}
}
