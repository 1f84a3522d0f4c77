// Stand-in for UnityEngine.Event (engine): the IMGUI event that OnGUI reads. Whoever calls OnGUI sets Event.current
// (a Layout/Repaint event, or a KeyDown for a key pressed this frame); outside that it is a Repaint event.
namespace UnityEngine
{
	public class Event
	{
		static Event s_Current = new Event(EventType.Repaint);

		public static Event current { get { return s_Current; } set { s_Current = value ?? new Event(EventType.Repaint); } }

		public EventType type;
		public KeyCode keyCode;
		public char character;
		public Vector2 mousePosition;
		public Vector2 delta;
		public int button;
		public int clickCount;
		public bool shift;
		public bool control;
		public bool alt;
		public bool command;

		public Event() { type = EventType.Layout; }
		public Event(EventType type) { this.type = type; }
		public Event(Event other)
		{
			type = other.type; keyCode = other.keyCode; character = other.character; mousePosition = other.mousePosition; delta = other.delta;
			button = other.button; clickCount = other.clickCount; shift = other.shift; control = other.control; alt = other.alt; command = other.command;
		}

		public EventType rawType { get { return type; } }
		public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
		public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseMove || type == EventType.MouseDrag; } }
		public void Use() { type = EventType.Used; }
		public override string ToString() { return "Event:" + type + (isKey ? " " + keyCode : ""); }
	}
}
