// Stand-in for UnityEngine.GameObject (engine): holds components and a Transform; active state, tag, layer, lookups, messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool m_isAsset;
		internal bool m_keep;
		string m_tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool asset)
		{
			m_name = name ?? "";
			m_isAsset = asset;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			if (!asset) Engine.Register(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_transform; } }
		/// <summary>
		/// Any int is stored here; Unity rejects a layer outside 0 to 31 with an error.
		/// </summary>
		public int layer { get; set; }
		public string tag { get { return m_tag; } set { m_tag = value ?? "Untagged"; } }
		/// <summary>
		/// A tag that is not defined simply compares unequal in this stub; Unity reports an error
		/// for it.
		/// </summary>
		public bool CompareTag(string tag) { return m_tag == tag; }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent)
					if (!t.m_gameObject.m_activeSelf) return false;
				return !m_destroyed;
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value) { Engine.SetActive(this, value); }
		public void SetActiveRecursively(bool state)
		{
			foreach (Transform t in m_transform.m_children.ToArray()) t.m_gameObject.SetActiveRecursively(state);
			SetActive(state);
		}

		public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType); }
		public T AddComponent<T>() where T : Component { return (T)Engine.AddComponent(this, typeof(T)); }

		internal IEnumerable<Component> Live() { return m_components.Where(c => !c.m_destroyed); }
		static Type TypeByName(string name) { return Engine.FindType(name); }

		public Component GetComponent(Type type) { return Live().FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public Component GetComponent(string type) { Type t = TypeByName(type); return t == null ? null : GetComponent(t); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type) { return Live().Where(c => type.IsInstanceOfType(c)).ToArray(); }
		public T[] GetComponents<T>() { return Live().OfType<T>().ToArray(); }
		public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(Live().OfType<T>()); }

		internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (Transform c in m_transform.m_children.ToArray())
				foreach (GameObject g in c.m_gameObject.SelfAndDescendants(includeInactive)) yield return g;
		}
		IEnumerable<Component> InChildren(Type type, bool includeInactive)
		{
			return SelfAndDescendants(includeInactive).SelectMany(g => g.Live()).Where(c => type.IsInstanceOfType(c));
		}
		IEnumerable<Component> InParents(Type type, bool includeInactive)
		{
			for (Transform t = m_transform; t != null; t = t.m_parent)
				if (includeInactive || t.m_gameObject.activeInHierarchy)
					foreach (Component c in t.m_gameObject.Live()) if (type.IsInstanceOfType(c)) yield return c;
		}
		public Component GetComponentInChildren(Type type) { return InChildren(type, false).FirstOrDefault(); }
		public Component GetComponentInChildren(Type type, bool includeInactive) { return InChildren(type, includeInactive).FirstOrDefault(); }
		public T GetComponentInChildren<T>() { return (T)(object)InChildren(typeof(T), false).FirstOrDefault(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)InChildren(typeof(T), includeInactive).FirstOrDefault(); }
		public Component[] GetComponentsInChildren(Type type) { return InChildren(type, false).ToArray(); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return InChildren(type, includeInactive).ToArray(); }
		public T[] GetComponentsInChildren<T>() { return InChildren(typeof(T), false).Cast<T>().ToArray(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return InChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(InChildren(typeof(T), includeInactive).Cast<T>()); }
		public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren<T>(false, results); }
		public Component GetComponentInParent(Type type) { return InParents(type, false).FirstOrDefault(); }
		public T GetComponentInParent<T>() { return (T)(object)InParents(typeof(T), false).FirstOrDefault(); }
		public Component[] GetComponentsInParent(Type type) { return InParents(type, false).ToArray(); }
		public Component[] GetComponentsInParent(Type type, bool includeInactive) { return InParents(type, includeInactive).ToArray(); }
		public T[] GetComponentsInParent<T>() { return InParents(typeof(T), false).Cast<T>().ToArray(); }
		public T[] GetComponentsInParent<T>(bool includeInactive) { return InParents(typeof(T), includeInactive).Cast<T>().ToArray(); }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Engine.Message(new[] { this }, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			List<GameObject> chain = new List<GameObject>();
			for (Transform t = m_transform; t != null; t = t.m_parent) chain.Add(t.m_gameObject);
			if (!Engine.Message(chain, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			if (!Engine.Message(SelfAndDescendants(false).ToList(), methodName, parameter) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name) { return Engine.Find(name, false); }
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws a
		/// UnityException.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.FindAll(typeof(GameObject), false).Cast<GameObject>().FirstOrDefault(g => g.m_tag == tag); }
		public static GameObject CreatePrimitive(PrimitiveType type) { return Engine.CreatePrimitive(type); }
	}
}
