// Stand-in for UnityEngine.EventSystems (engine): the EventSystem (current one, selected object), event data, the
// handler interfaces, and UIBehaviour, the base of the uGUI components.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

	public class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public abstract class AbstractEventData
	{
		protected bool m_Used;
		public virtual bool used { get { return m_Used; } }
		public virtual void Use() { m_Used = true; }
		public virtual void Reset() { m_Used = false; }
	}

	public class BaseEventData : AbstractEventData
	{
		readonly EventSystem m_EventSystem;
		public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
		public GameObject selectedObject
		{
			get { return m_EventSystem != null ? m_EventSystem.currentSelectedGameObject : null; }
			set { if (m_EventSystem != null) m_EventSystem.SetSelectedGameObject(value, this); }
		}
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left = 0, Right = 1, Middle = 2 }

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

		public InputButton button { get; set; }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public int clickCount { get; set; }
		public float clickTime { get; set; }
		public int pointerId { get; set; }
		public GameObject pointerPress { get; set; }
	}

	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> s_Systems = new List<EventSystem>();

		GameObject m_Selected;
		bool m_Selecting;

		public static EventSystem current
		{
			get { return s_Systems.Count > 0 ? s_Systems[0] : null; }
			set { s_Systems.Remove(value); if (value != null) s_Systems.Insert(0, value); }
		}

		public GameObject firstSelectedGameObject { get; set; }
		public bool sendNavigationEvents { get; set; } = true;
		public bool alreadySelecting { get { return m_Selecting; } }
		public GameObject currentSelectedGameObject { get { return m_Selected != null ? m_Selected : null; } }

		protected override void OnEnable() { if (!s_Systems.Contains(this)) s_Systems.Add(this); }
		protected override void OnDisable() { s_Systems.Remove(this); }

		public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }
		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			if (m_Selecting) { Debug.LogError("Attempting to select " + selected + "while already selecting an object."); return; }
			m_Selecting = true;
			try
			{
				if (selected == m_Selected) return;
				GameObject old = m_Selected;
				if (old != null) foreach (IDeselectHandler h in old.GetComponents<IDeselectHandler>()) if (Active(h)) h.OnDeselect(pointer);
				m_Selected = selected;
				if (selected != null) foreach (ISelectHandler h in selected.GetComponents<ISelectHandler>()) if (Active(h)) h.OnSelect(pointer);
			}
			finally { m_Selecting = false; }
		}
		static bool Active(object handler) { Behaviour b = handler as Behaviour; return b == null || b.isActiveAndEnabled; }

		/// <summary>
		/// Always false here; Unity checks whether the pointer is over a UI object.
		/// </summary>
		public bool IsPointerOverGameObject() { return false; }
		public bool IsPointerOverGameObject(int pointerId) { return false; }
	}
}
