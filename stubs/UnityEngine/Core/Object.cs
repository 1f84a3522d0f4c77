// Stand-in for UnityEngine.Object (engine): identity, name, destroyed-equals-null, Instantiate (deep copy), Destroy, Find*OfType.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId = 1;
		internal int m_id;
		internal string m_name = "";
		internal bool m_destroyed;
		internal bool m_destroyPending;

		public Object() { m_id = s_nextId++; }

		public virtual string name { get { return m_name; } set { m_name = value ?? ""; } }
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() { return m_id; }
		public override int GetHashCode() { return m_id; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !Alive(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// A component made with `new` instead of AddComponent has no GameObject and counts as null, as in the engine.
		internal static bool Alive(Object o) { return (object)o != null && !o.m_destroyed && !(o is Component c && c.m_gameObject == null); }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (!Alive(a)) return !Alive(b);
			if (!Alive(b)) return false;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		internal virtual Object CloneAsset()
		{
			Object c = (Object)MemberwiseClone();
			c.m_id = s_nextId++;
			c.m_destroyed = false;
			c.m_destroyPending = false;
			c.m_name = m_name + "(Clone)";
			return c;
		}

		public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, false, null, null); }
		public static Object Instantiate(Object original, Transform parent) { return Engine.Instantiate(original, parent, false, null, null); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Engine.Instantiate(original, parent, instantiateInWorldSpace, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, null, true, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Engine.Instantiate(original, parent, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original, null, false, null, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Instantiate(original, parent, false, null, null); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Engine.Instantiate(original, parent, worldPositionStays, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Instantiate(original, null, true, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Engine.Instantiate(original, parent, true, position, rotation); }

		public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		/// <summary>
		/// allowDestroyingAssets is ignored here; Unity refuses to destroy an asset unless it is
		/// true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target) { Engine.KeepOnLoad(target); }

		public static Object[] FindObjectsOfType(Type type) { Object[] found = Engine.FindAll(type, false).ToArray(); Object[] typed = (Object[])Array.CreateInstance(type, found.Length); found.CopyTo(typed, 0); return typed; }
		public static Object[] FindSceneObjectsOfType(Type type) { return FindObjectsOfType(type); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindAll(typeof(T), false).Cast<T>().ToArray(); }
		public static Object FindObjectOfType(Type type) { return Engine.FindAll(type, false).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)Engine.FindAll(typeof(T), false).FirstOrDefault(); }
	}
}
