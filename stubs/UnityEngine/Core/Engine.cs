// Stand-in for the Unity player loop (engine): the frame runner the Player calls, the live-object registry,
// MonoBehaviour messages in Unity's order, coroutines, Invoke, Destroy, Instantiate (deep copy) and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
	public static class Engine
	{
		static List<GameObject> s_objects = new List<GameObject>();
		static List<MonoBehaviour> s_startQueue = new List<MonoBehaviour>();
		static List<Coroutine> s_coroutines = new List<Coroutine>();
		static List<Object> s_pendingDestroy = new List<Object>();
		static List<KeyValuePair<float, Object>> s_delayedDestroy = new List<KeyValuePair<float, Object>>();
		static List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		static List<Action> s_pendingLoad = new List<Action>();
		internal static List<Object> s_assets = new List<Object>();
		static bool s_inFrame, s_quitSent;
		static float s_fixedAccum;
		static readonly object s_frameWait = new object(), s_eofWait = new object(), s_fixedWait = new object();

		class InvokeEntry { public MonoBehaviour target; public string method; public float time; public float repeat; }

		public static float FrameSeconds = 1f / 60f;
		public static bool QuitRequested { get; private set; }
		public static bool Booted { get; private set; }

		// ---- runner API (the Player calls these) ----
		public static void Boot()
		{
			Time.Reset();
			Application.s_isPlaying = true;
			QuitRequested = false;
			s_quitSent = false;
			Booted = true;
		}

		public static void Frame()
		{
			if (!Booted) Boot();
			s_inFrame = true;
			try
			{
				Input.BeginFrame();
				// Each frame advances time by the fixed FrameSeconds (1/60 s unless set), whereas
				// Unity's deltaTime follows the measured frame time.
				Time.Advance(FrameSeconds);
				RunStarts();
				s_fixedAccum += Time.deltaTime;
				while (s_fixedAccum >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
				{
					s_fixedAccum -= Time.fixedDeltaTime;
					foreach (MonoBehaviour mb in Running()) Send(mb, "FixedUpdate");
					ResumeCoroutines(s_fixedWait);
				}
				foreach (MonoBehaviour mb in Running()) Send(mb, "Update");
				RunInvokes();
				ResumeCoroutines(s_frameWait);
				foreach (MonoBehaviour mb in Running()) Send(mb, "LateUpdate");
				// OnGUI once for each key pressed (KeyDown) or released (KeyUp) this frame, for the mouse-up of an
				// immediate-mode control pressed by the Player, then for the repaint.
				foreach (Event e in Input.s_keyEvents)
				{
					if (e.keyCode >= KeyCode.Mouse0 && e.keyCode <= KeyCode.Mouse6) continue;
					GUIPass(e);
				}
				if (GUI.PressPending) GUIPass(new Event(EventType.MouseUp));
				// This pass runs with Event.current null. In Unity, OnGUI sees a Repaint event
				// here, and a Layout pass comes before each event; this stub never sends one.
				GUIPass(null);
				GUI.EndFrame();
				ResumeCoroutines(s_eofWait);
				EndOfFrame();
			}
			finally { s_inFrame = false; }
			if (Application.s_quitRequested) Quit();
		}

		static void GUIPass(Event e)
		{
			Event.current = e;
			GUI.BeginPass();
			foreach (MonoBehaviour mb in Running()) Send(mb, "OnGUI");
		}

		// Back to an empty world (for running the program again in the same process): destroys every object, even kept ones.
		public static void Reset()
		{
			foreach (GameObject go in RootObjects()) DestroyNow(go);
			s_objects.Clear(); s_startQueue.Clear(); s_coroutines.Clear(); s_pendingDestroy.Clear(); s_delayedDestroy.Clear();
			s_invokes.Clear(); s_pendingLoad.Clear(); s_assets.Clear();
			s_fixedAccum = 0f;
			Resources.ClearCache();
			Input.ResetInputAxes();
			Application.s_quitRequested = false;
			Booted = false;
			Boot();
		}

		// Names the scene the program starts in (the Player's --scene), without loading anything.
		public static void StartScene(string name) { SceneManagement.SceneManager.SetActive(name); }

		public static void Frames(int count) { for (int i = 0; i < count && !QuitRequested; i++) Frame(); }
		public static void PressKey(KeyCode key) { Input.Press(key); }
		public static void TypeText(string text) { Input.Type(text); }
		public static void SetMousePosition(Vector3 position) { Input.s_mousePosition = position; }
		public static void SetAxis(string axis, float value) { Input.s_axes[axis] = value; }

		public static void Quit()
		{
			if (!s_quitSent)
			{
				s_quitSent = true;
				foreach (MonoBehaviour mb in AllBehaviours(false)) Send(mb, "OnApplicationQuit");
				PlayerPrefs.Save();
			}
			QuitRequested = true;
		}

		public static void SetFocus(bool focus) { foreach (MonoBehaviour mb in AllBehaviours(false)) Send(mb, "OnApplicationFocus", focus); }

		// Finds a live object by name or path ("Root/Child/Widget", a leading '/' anchors at a root object).
		public static GameObject Find(string path, bool includeInactive)
		{
			if (string.IsNullOrEmpty(path)) return null;
			bool anchored = path.StartsWith("/");
			string[] parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) return null;
			foreach (GameObject go in s_objects)
			{
				if (go.m_destroyed || go.m_name != parts[parts.Length - 1]) continue;
				if (!includeInactive && !go.activeInHierarchy) continue;
				Transform t = go.m_transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0; i--)
				{
					t = t.m_parent;
					if (t == null || t.m_gameObject.m_name != parts[i]) { ok = false; break; }
				}
				if (ok && anchored && t.m_parent != null) ok = false;
				if (ok) return go;
			}
			return null;
		}

		public static GameObject[] RootObjects() { return s_objects.Where(g => !g.m_destroyed && g.m_transform.m_parent == null).ToArray(); }

		// Text picture of the live objects under root (all roots when null): one line each, indented, with
		// "(inactive)" when not active in the hierarchy and the text of each component that has a `text` member.
		public static string Dump(GameObject root)
		{
			StringBuilder sb = new StringBuilder();
			foreach (GameObject g in root != null ? new[] { root } : RootObjects()) DumpInto(sb, g, 0);
			return sb.ToString();
		}

		static void DumpInto(StringBuilder sb, GameObject go, int depth)
		{
			if (go == null) return;
			sb.Append(new string(' ', depth * 2)).Append(go.m_name);
			if (!go.activeInHierarchy) sb.Append(" (inactive)");
			foreach (Component c in go.Live())
			{
				if (c is Transform) continue;
				string text = TextOf(c);
				sb.Append(" [").Append(c.GetType().Name);
				if (c is Behaviour b && !b.enabled) sb.Append(" disabled");
				if (text != null) sb.Append(" \"").Append(text.Replace("\n", "\\n")).Append('"');
				sb.Append(']');
			}
			sb.Append('\n');
			foreach (Transform t in go.m_transform.m_children.ToArray()) if (!t.m_destroyed) DumpInto(sb, t.m_gameObject, depth + 1);
		}

		public static string TextOf(object c)
		{
			Type t = c.GetType();
			try
			{
				PropertyInfo p = t.GetProperty("text", BindingFlags.Instance | BindingFlags.Public);
				if (p != null && p.PropertyType == typeof(string) && p.GetIndexParameters().Length == 0) return (string)p.GetValue(c);
				FieldInfo f = t.GetField("text", BindingFlags.Instance | BindingFlags.Public);
				if (f != null && f.FieldType == typeof(string)) return (string)f.GetValue(c);
			}
			catch (Exception) { }
			return null;
		}

		// ---- registry ----
		internal static void Register(GameObject go) { s_objects.Add(go); }

		internal static IEnumerable<MonoBehaviour> AllBehaviours(bool includeInactive)
		{
			foreach (GameObject go in s_objects.ToArray())
			{
				if (go.m_destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
				foreach (Component c in go.m_components.ToArray())
					if (c is MonoBehaviour mb && !mb.m_destroyed) yield return mb;
			}
		}

		static List<MonoBehaviour> Running()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in s_objects.ToArray())
			{
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_components)
					if (c is MonoBehaviour mb && !mb.m_destroyed && mb.m_started && mb.m_enabled) list.Add(mb);
			}
			return list;
		}

		internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
		{
			if (type == null) yield break;
			foreach (GameObject go in s_objects.ToArray())
			{
				if (go.m_destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				else foreach (Component c in go.m_components.ToArray()) if (!c.m_destroyed && type.IsInstanceOfType(c)) yield return c;
			}
			if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
				foreach (Object o in s_assets.ToArray()) if (!o.m_destroyed && type.IsInstanceOfType(o) && !(o is GameObject)) yield return o;
		}

		static Dictionary<string, Type> s_types = new Dictionary<string, Type>();
		static int s_typesAsmCount;
		public static Type FindType(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			Type found;
			Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
			lock (s_types)
			{
				if (asms.Length != s_typesAsmCount) { s_types.Clear(); s_typesAsmCount = asms.Length; }
				if (s_types.TryGetValue(name, out found)) return found;
			}
			Type[][] all = asms.Where(a => !a.IsDynamic).Select(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } }).ToArray();
			found = all.SelectMany(x => x).FirstOrDefault(t => t.FullName == name);
			if (found == null)
			{
				List<Type> byName = all.SelectMany(x => x).Where(t => t.Name == name && !t.IsNested).ToList();
				found = byName.FirstOrDefault(t => typeof(Object).IsAssignableFrom(t) && t.Assembly != typeof(Object).Assembly)
					?? byName.FirstOrDefault(t => typeof(Object).IsAssignableFrom(t)) ?? byName.FirstOrDefault();
			}
			lock (s_types) s_types[name] = found;
			return found;
		}

		// ---- components and activation ----
		internal static Component AddComponent(GameObject go, Type type)
		{
			if (go == null || go.m_destroyed || type == null) return null;
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type.IsInstanceOfType(go.m_transform)) return go.m_transform;
				ReplaceTransform(go, (Transform)Activator.CreateInstance(type, true));
				return go.m_transform;
			}
			if (type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type))
			{
				Debug.LogError("AddComponent: cannot add " + type.FullName);
				return null;
			}
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && go.GetComponent(req) == null && !req.IsAbstract) AddComponent(go, req);
			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); c = (Component)RuntimeHelpers.GetUninitializedObject(type); }
			c.m_gameObject = go;
			if (c is MonoBehaviour) FillSerialized(c);
			go.m_components.Add(c);
			if (c is MonoBehaviour mb && !go.m_isAsset && go.activeInHierarchy) Activate(mb);
			return c;
		}

		// As Unity's serializer does, a MonoBehaviour's serialized field of a list, an array or a [Serializable] class that
		// its constructor left null gets an empty instance.
		static void FillSerialized(Component c)
		{
			List<FieldInfo> fields;
			if (!s_serializedFields.TryGetValue(c.GetType(), out fields)) s_serializedFields[c.GetType()] = fields = SerializedFields(c.GetType());
			foreach (FieldInfo f in fields)
			{
				if (f.GetValue(c) != null) continue;
				object empty;
				if (f.FieldType.IsArray) empty = Array.CreateInstance(f.FieldType.GetElementType(), 0);
				else try { empty = Activator.CreateInstance(f.FieldType, true); } catch (Exception) { continue; }
				f.SetValue(c, empty);
			}
		}

		// Each behaviour type's serialized fields of a list, an array or a [Serializable] class, found once.
		static readonly Dictionary<Type, List<FieldInfo>> s_serializedFields = new Dictionary<Type, List<FieldInfo>>();

		static List<FieldInfo> SerializedFields(Type type)
		{
			List<FieldInfo> fields = new List<FieldInfo>();
			for (Type t = type; t != null && Array.IndexOf(s_coreTypes, t) < 0; t = t.BaseType)
			{
				if (t.Assembly == typeof(Object).Assembly) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.FieldType.IsValueType || f.FieldType == typeof(string) || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
					if (!((f.IsPublic && !f.IsInitOnly) || f.IsDefined(typeof(SerializeField), false)) || f.IsDefined(typeof(NonSerializedAttribute), false) || !Serializable(f.FieldType, 0)) continue;
					fields.Add(f);
				}
			}
			return fields;
		}

		internal static void ReplaceTransform(GameObject go, Transform nt)
		{
			Transform old = go.m_transform;
			nt.m_gameObject = go;
			nt.m_localPosition = old.m_localPosition; nt.m_localRotation = old.m_localRotation; nt.m_localScale = old.m_localScale;
			nt.m_parent = old.m_parent;
			if (old.m_parent != null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = nt;
			nt.m_children = old.m_children;
			foreach (Transform c in nt.m_children) c.m_parent = nt;
			go.m_components[go.m_components.IndexOf(old)] = nt;
			go.m_transform = nt;
			old.m_destroyed = true;
		}

		static void Activate(MonoBehaviour mb)
		{
			if (mb.m_destroyed) return;
			if (!mb.m_awoken)
			{
				mb.m_awoken = true;
				Send(mb, "Awake");
				if (mb.m_destroyed || !mb.m_gameObject.activeInHierarchy) return;
			}
			if (mb.m_enabled && !mb.m_onEnableCalled)
			{
				mb.m_onEnableCalled = true;
				Send(mb, "OnEnable");
				if (!mb.m_started && !s_startQueue.Contains(mb)) s_startQueue.Add(mb);
			}
		}

		static void Deactivate(MonoBehaviour mb, bool goInactive)
		{
			if (mb.m_onEnableCalled)
			{
				mb.m_onEnableCalled = false;
				Send(mb, "OnDisable");
			}
			if (goInactive) foreach (Coroutine c in mb.m_coroutines.ToArray()) c.Stop();
		}

		static IEnumerable<GameObject> ActiveSubtree(GameObject go)
		{
			if (!go.m_activeSelf || go.m_destroyed) yield break;
			yield return go;
			foreach (Transform t in go.m_transform.m_children.ToArray())
				foreach (GameObject g in ActiveSubtree(t.m_gameObject)) yield return g;
		}

		static void ActivateTree(GameObject go)
		{
			foreach (GameObject g in ActiveSubtree(go).ToList())
				foreach (Component c in g.m_components.ToArray())
					if (c is MonoBehaviour mb && g.activeInHierarchy) Activate(mb);
		}

		static void DeactivateList(List<GameObject> list)
		{
			foreach (GameObject g in list)
				foreach (Component c in g.m_components.ToArray())
					if (c is MonoBehaviour mb) Deactivate(mb, true);
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.m_activeSelf == value || go.m_destroyed) return;
			if (go.m_isAsset) { go.m_activeSelf = value; return; }
			if (value)
			{
				go.m_activeSelf = true;
				if (go.activeInHierarchy) ActivateTree(go);
			}
			else
			{
				List<GameObject> was = go.activeInHierarchy ? ActiveSubtree(go).ToList() : new List<GameObject>();
				go.m_activeSelf = false;
				DeactivateList(was);
			}
		}

		internal static void OnParentChanged(GameObject go, bool wasActive)
		{
			if (go.m_isAsset || go.m_destroyed) return;
			bool now = go.activeInHierarchy;
			if (now && !wasActive) ActivateTree(go);
			else if (!now && wasActive) DeactivateList(ActiveSubtree(go).ToList());
		}

		internal static void OnEnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || mb.m_gameObject == null || mb.m_gameObject.m_isAsset || !mb.m_gameObject.activeInHierarchy) return;
			if (mb.m_enabled) Activate(mb);
			else Deactivate(mb, false);
		}

		internal static void KeepOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.m_gameObject;
			if (go != null) go.m_transform.root.m_gameObject.m_keep = true;
		}

		internal static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			// A Cylinder gets a MeshCollider here, while Unity's cylinder primitive comes with a
			// CapsuleCollider. Any of these types that FindType cannot find is left off.
			foreach (string n in new[] { "UnityEngine.MeshFilter", "UnityEngine.MeshRenderer", type == PrimitiveType.Sphere ? "UnityEngine.SphereCollider" : type == PrimitiveType.Capsule ? "UnityEngine.CapsuleCollider" : type == PrimitiveType.Cube ? "UnityEngine.BoxCollider" : "UnityEngine.MeshCollider" })
			{
				Type t = FindType(n);
				if (t != null) go.AddComponent(t);
			}
			return go;
		}

		// ---- messages by reflection ----
		static Dictionary<Type, Dictionary<string, MethodInfo[]>> s_methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		static MethodInfo[] Methods(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!s_methods.TryGetValue(type, out byName)) s_methods[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (!byName.TryGetValue(name, out found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && !list.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition() || SameSig(x, m)))
							list.Add(m);
				byName[name] = found = list.ToArray();
			}
			return found;
		}

		static bool SameSig(MethodInfo a, MethodInfo b)
		{
			return a.GetParameters().Select(p => p.ParameterType).SequenceEqual(b.GetParameters().Select(p => p.ParameterType));
		}

		static MethodInfo Pick(MethodInfo[] ms, object value, bool hasValue)
		{
			if (ms.Length == 0) return null;
			if (hasValue && value != null)
			{
				MethodInfo m1 = ms.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
				if (m1 != null) return m1;
			}
			return ms.FirstOrDefault(m => m.GetParameters().Length == 0) ?? ms.FirstOrDefault(m => m.GetParameters().Length == 1);
		}

		static object Invoke(object target, MethodInfo m, object value)
		{
			object[] args = m.GetParameters().Length == 0 ? null : new[] { value ?? Default(m.GetParameters()[0].ParameterType) };
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return null;
		}

		static object Default(Type t) { return t.IsValueType ? Activator.CreateInstance(t) : null; }

		// A Unity message: calls the method if the script has it; an IEnumerator result is started as a coroutine.
		static void Send(MonoBehaviour mb, string name, object value = null)
		{
			if (mb.m_destroyed) return;
			MethodInfo m = Pick(Methods(mb.GetType(), name), value, value != null);
			if (m == null) return;
			object r = Invoke(mb, m, value);
			if (r is IEnumerator e && !mb.m_destroyed) StartCoroutine(mb, e, name);
		}

		internal static object CallMethod(MonoBehaviour mb, string name, object value, bool hasValue)
		{
			MethodInfo m = Pick(Methods(mb.GetType(), name), value, hasValue);
			if (m == null) { Debug.LogError("Trying to call method " + mb.GetType().Name + "." + name + " which does not exist."); return null; }
			return Invoke(mb, m, value);
		}

		internal static bool Message(IList<GameObject> targets, string name, object value)
		{
			bool any = false;
			foreach (GameObject go in targets)
				if (go.activeInHierarchy) foreach (Component c in go.m_components.ToArray())
				{
					if (c.m_destroyed || c is Transform) continue;
					MethodInfo m = Pick(Methods(c.GetType(), name), value, value != null);
					if (m == null) continue;
					any = true;
					object r = Invoke(c, m, value);
					if (r is IEnumerator e && c is MonoBehaviour mb && !mb.m_destroyed) StartCoroutine(mb, e, name);
				}
			return any;
		}

		// ---- Start ----
		static void RunStarts()
		{
			while (s_startQueue.Count > 0)
			{
				MonoBehaviour[] batch = s_startQueue.ToArray();
				s_startQueue.Clear();
				foreach (MonoBehaviour mb in batch)
				{
					if (mb.m_destroyed || mb.m_started || !mb.m_onEnableCalled || !mb.m_enabled || !mb.m_gameObject.activeInHierarchy) continue;
					mb.m_started = true;
					Send(mb, "Start");
				}
			}
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (mb.m_destroyed || mb.m_gameObject == null || mb.m_gameObject.m_isAsset || !mb.m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { m_owner = mb, m_root = routine, m_method = method };
			c.m_stack.Push(routine);
			mb.m_coroutines.Add(c);
			s_coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			c.m_wait = null;
			while (!c.m_done)
			{
				if (c.m_owner.m_destroyed) { c.Stop(); return; }
				IEnumerator top = c.m_stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c.Stop(); return; }
				if (c.m_done) return;
				if (!moved)
				{
					c.m_stack.Pop();
					if (c.m_stack.Count == 0) { c.Stop(); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested && !(y is Coroutine)) { c.m_stack.Push(nested); continue; }
				if (y is Coroutine other) { if (other.m_done) continue; c.m_wait = other; return; }
				if (y is WaitForSeconds ws) { c.m_wait = ws; c.m_waitUntil = Time.time + ws.m_seconds; return; }
				if (y is WaitForEndOfFrame) { c.m_wait = s_eofWait; return; }
				if (y is WaitForFixedUpdate) { c.m_wait = s_fixedWait; return; }
				if (y is AsyncOperation op) { c.m_wait = op; c.m_waitUntil = Time.frameCount; return; }
				c.m_wait = s_frameWait;
				c.m_waitUntil = Time.frameCount;
				return;
			}
		}

		static void ResumeCoroutines(object phase)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (c.m_done) continue;
				if (c.m_owner.m_destroyed || !c.m_owner.m_gameObject.activeInHierarchy) { c.Stop(); continue; }
				object w = c.m_wait;
				bool ready;
				if (phase == s_eofWait) ready = w == s_eofWait;
				else if (phase == s_fixedWait) ready = w == s_fixedWait;
				else if (w == s_frameWait) ready = c.m_waitUntil < Time.frameCount;
				else if (w is WaitForSeconds) ready = Time.time >= c.m_waitUntil;
				else if (w is AsyncOperation op) ready = op.isDone;
				else if (w is Coroutine other) ready = other.m_done;
				else ready = false;
				if (ready) Step(c);
			}
			s_coroutines.RemoveAll(c => c.m_done);
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
		{
			s_invokes.Add(new InvokeEntry { target = mb, method = method, time = Time.time + Math.Max(0f, time), repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour mb, string method) { s_invokes.RemoveAll(e => e.target == (object)mb && (method == null || e.method == method)); }
		internal static bool IsInvoking(MonoBehaviour mb, string method) { return s_invokes.Any(e => e.target == (object)mb && (method == null || e.method == method)); }

		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_invokes.ToArray())
			{
				if (e.target.m_destroyed) { s_invokes.Remove(e); continue; }
				if (Time.time < e.time || !s_invokes.Contains(e)) continue;
				if (e.repeat > 0f) e.time += e.repeat; else s_invokes.Remove(e);
				if (e.target.m_gameObject.activeInHierarchy) CallMethod(e.target, e.method, null, false);
			}
		}

		// ---- Destroy ----
		internal static void Destroy(Object obj, float t)
		{
			if (!Object.Alive(obj)) return;
			if (t > 0f) { s_delayedDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, obj)); return; }
			if (obj.m_destroyPending) return;
			obj.m_destroyPending = true;
			s_pendingDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (!Object.Alive(obj)) return;
			if (obj is GameObject go)
			{
				List<GameObject> all = Subtree(go).ToList();
				bool active = go.activeInHierarchy && !go.m_isAsset;
				if (active) DeactivateList(ActiveSubtree(go).ToList());
				foreach (GameObject g in all)
					foreach (Component c in g.m_components.ToArray())
						if (c is MonoBehaviour mb && mb.m_awoken && !mb.m_destroyed) { mb.m_awoken = false; Send(mb, "OnDestroy"); }
				if (go.m_transform.m_parent != null) go.m_transform.m_parent.m_children.Remove(go.m_transform);
				foreach (GameObject g in all)
				{
					foreach (Component c in g.m_components) { c.m_destroyed = true; if (c is MonoBehaviour mb) { foreach (Coroutine co in mb.m_coroutines.ToArray()) co.Stop(); CancelInvoke(mb, null); } }
					g.m_destroyed = true;
				}
				return;
			}
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			if (obj is Component comp)
			{
				if (comp is MonoBehaviour mb)
				{
					if (comp.m_gameObject.activeInHierarchy) Deactivate(mb, true);
					if (mb.m_awoken) Send(mb, "OnDestroy");
					foreach (Coroutine co in mb.m_coroutines.ToArray()) co.Stop();
					CancelInvoke(mb, null);
				}
				comp.m_gameObject?.m_components.Remove(comp);
				comp.m_destroyed = true;
				return;
			}
			obj.m_destroyed = true;
			s_assets.Remove(obj);
		}

		static IEnumerable<GameObject> Subtree(GameObject go)
		{
			yield return go;
			foreach (Transform t in go.m_transform.m_children.ToArray())
				foreach (GameObject g in Subtree(t.m_gameObject)) yield return g;
		}

		static void EndOfFrame()
		{
			foreach (KeyValuePair<float, Object> d in s_delayedDestroy.ToArray())
				if (Time.time >= d.Key) { s_delayedDestroy.Remove(d); Destroy(d.Value, 0f); }
			while (s_pendingDestroy.Count > 0)
			{
				Object[] batch = s_pendingDestroy.ToArray();
				s_pendingDestroy.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
			while (s_pendingLoad.Count > 0)
			{
				Action a = s_pendingLoad[0];
				s_pendingLoad.RemoveAt(0);
				a();
			}
			s_objects.RemoveAll(g => g.m_destroyed);
		}

		// ---- scenes ----
		internal static AsyncOperation LoadScene(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Action load = () => { DoLoadScene(name); op.Finish(); };
			// Asked for during a frame, the load runs at that frame's end; outside a frame it runs
			// at once. Unity's SceneManager.LoadScene completes only in the next frame.
			if (s_inFrame) s_pendingLoad.Add(load); else load();
			return op;
		}

		static void DoLoadScene(string name)
		{
			foreach (GameObject go in RootObjects()) if (!go.m_keep) DestroyNow(go);
			s_objects.RemoveAll(g => g.m_destroyed);
			int index = SceneManagement.SceneManager.SetActive(name);
			foreach (MonoBehaviour mb in AllBehaviours(false)) Send(mb, "OnLevelWasLoaded", index);
		}

		// ---- Instantiate ----
		internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
		{
			if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.m_gameObject;
			if (srcGo == null)
			{
				Object clone = original.CloneAsset();
				if (!(clone is Component)) s_assets.Add(clone);
				return clone;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(srcGo, map);
			foreach (KeyValuePair<Object, Object> p in map.ToArray())
				if (p.Key is Component sc) CopyFields(sc, (Component)p.Value, map);
			root.m_name = srcGo.m_name + "(Clone)";
			Transform st = srcGo.m_transform, rt = root.m_transform;
			if (position.HasValue)
			{
				rt.m_localScale = st.m_localScale;
				if (parent != null) { rt.m_parent = parent; parent.m_children.Add(rt); }
				rt.position = position.Value;
				rt.rotation = rotation.Value;
			}
			else if (parent != null && !worldStays)
			{
				rt.m_localPosition = st.m_localPosition; rt.m_localRotation = st.m_localRotation; rt.m_localScale = st.m_localScale;
				rt.m_parent = parent; parent.m_children.Add(rt);
			}
			else
			{
				rt.m_localPosition = st.position; rt.m_localRotation = st.rotation; rt.m_localScale = st.lossyScale;
				if (parent != null) rt.SetParent(parent, true);
			}
			bool asset = parent != null && parent.m_gameObject.m_isAsset;
			if (!asset)
			{
				foreach (GameObject g in Subtree(root)) { g.m_isAsset = false; Register(g); }
				if (root.activeInHierarchy) ActivateTree(root);
			}
			return original is GameObject ? root : map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.m_name, true);
			g.m_activeSelf = src.m_activeSelf;
			g.layer = src.layer;
			g.tag = src.tag;
			map[src] = g;
			if (src.m_transform.GetType() != typeof(Transform)) ReplaceTransform(g, (Transform)Activator.CreateInstance(src.m_transform.GetType(), true));
			map[src.m_transform] = g.m_transform;
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component n;
				try { n = (Component)Activator.CreateInstance(c.GetType(), true); }
				catch (Exception) { n = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType()); }
				n.m_gameObject = g;
				if (c is Behaviour b) ((Behaviour)n).m_enabled = b.m_enabled;
				g.m_components.Add(n);
				map[c] = n;
			}
			foreach (Transform ct in src.m_transform.m_children)
			{
				if (ct.m_destroyed) continue;
				GameObject child = CloneTree(ct.m_gameObject, map);
				Transform nt = child.m_transform;
				nt.m_localPosition = ct.m_localPosition; nt.m_localRotation = ct.m_localRotation; nt.m_localScale = ct.m_localScale;
				nt.m_parent = g.m_transform;
				g.m_transform.m_children.Add(nt);
			}
			return g;
		}

		static readonly Type[] s_coreTypes = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(GameObject) };

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && Array.IndexOf(s_coreTypes, t) < 0; t = t.BaseType)
				CopyDeclaredFields(t, src, dst, map, 0);
		}

		static void CopyDeclaredFields(Type t, object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			bool stub = t.Assembly == typeof(Object).Assembly;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
				if (!stub && !(((f.IsPublic && !f.IsInitOnly) || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(f.FieldType, 0))) continue;
				f.SetValue(dst, CloneValue(f.GetValue(src), map, depth));
			}
		}

		static bool Serializable(Type t, int depth)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return depth == 0 && Serializable(t.GetElementType(), 1);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return depth == 0 && Serializable(t.GetGenericArguments()[0], 1);
			if (t.IsValueType) return true;
			return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (v is Delegate) return null;
			if (v is Array a)
			{
				Type et = t.GetElementType();
				Array n = Array.CreateInstance(et, a.Length);
				if (!typeof(Delegate).IsAssignableFrom(et)) for (int i = 0; i < a.Length; i++) n.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				if (!typeof(Delegate).IsAssignableFrom(t.GetGenericArguments()[0])) foreach (object e in (IList)v) n.Add(CloneValue(e, map, depth + 1));
				return n;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && t.Assembly != typeof(object).Assembly && depth < 8)
			{
				object n;
				try { n = Activator.CreateInstance(t, true); } catch (Exception) { n = RuntimeHelpers.GetUninitializedObject(t); }
				// A serializable dictionary (SerializableDictionary) keeps its entries, references mapped into the copy.
				if (v is IDictionary d) foreach (DictionaryEntry e in d) ((IDictionary)n)[CloneValue(e.Key, map, depth + 1)] = CloneValue(e.Value, map, depth + 1);
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType) CopyDeclaredFields(bt, v, n, map, depth + 1);
				return n;
			}
			return v;
		}
	}
}
