// Stand-in for StrangeIoC's event dispatcher (strange.extensions.dispatcher.*): each context holds one under CONTEXT_DISPATCHER; listeners by event type get the event.
using System;
using System.Collections.Generic;

namespace strange.extensions.dispatcher.eventdispatcher.api
{
	public interface IEvent
	{
		object type { get; }
		object data { get; }
	}

	public interface IEventDispatcher
	{
		void AddListener(object eventType, Action<IEvent> callback);
		void RemoveListener(object eventType, Action<IEvent> callback);
		void Dispatch(object eventType, object data);
	}
}

namespace strange.extensions.dispatcher.eventdispatcher.impl
{
	using strange.extensions.dispatcher.eventdispatcher.api;

	public class EventDispatcher : IEventDispatcher
	{
		class Evt : IEvent
		{
			public object type { get; set; }
			public object data { get; set; }
		}

		readonly Dictionary<object, Action<IEvent>> listeners = new Dictionary<object, Action<IEvent>>();

		public void AddListener(object eventType, Action<IEvent> callback)
		{
			Action<IEvent> cur;
			listeners.TryGetValue(eventType, out cur);
			if (cur == null || Array.IndexOf(cur.GetInvocationList(), callback) < 0) listeners[eventType] = cur + callback;
		}

		public void RemoveListener(object eventType, Action<IEvent> callback)
		{
			Action<IEvent> cur;
			if (listeners.TryGetValue(eventType, out cur)) listeners[eventType] = cur - callback;
		}

		public void Dispatch(object eventType, object data)
		{
			Action<IEvent> cur;
			if (listeners.TryGetValue(eventType, out cur) && cur != null) cur(new Evt { type = eventType, data = data });
		}
	}
}
