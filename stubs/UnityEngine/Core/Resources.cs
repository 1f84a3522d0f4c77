// Stand-in for UnityEngine.Resources, TextAsset and AssetBundle (engine): assets read from plain files.
//
// WHERE: Resources.Load("A/B") reads files under <AppContext.BaseDirectory>/Resources/ (src/Resources/ copied to the output):
//   A/B.txt | A/B.json | A/B.bytes (also .xml .csv .html .yaml) -> TextAsset (text = UTF-8 of the bytes, bytes = the file)
//   A/B.prefab.json                                              -> a prefab (GameObject template) or another asset, below
//   anything else missing: Load<T> of art (Texture, AudioClip, Material, Mesh, Font, Sprite, AnimationClip, Shader... i.e.
//   any T that is not GameObject, a Component, TextAsset or ScriptableObject) gives a blank placeholder of T named "B";
//   untyped Load(path) gives null, unless an image/sound file A/B.png|.jpg|.tga|.psd|.wav|.ogg|.mp3 exists: then a placeholder
//   Texture2D/AudioClip. Lookup is exact first, then case-insensitive. Results are cached per path.
//
// PREFAB FORM (<path>.prefab.json), one JSON object per GameObject:
//   { "name": "Root",                      optional, default the file name
//     "active": true,                      optional, default true (activeSelf)
//     "layer": 5, "tag": "Untagged",       optional
//     "components": [                      optional; a Transform is always there, list it only to set its members
//       { "type": "UILabel",               a type name: full name (UnityEngine.UI.Text) or simple name, searched in all loaded assemblies
//         "enabled": true,                 optional, for Behaviours
//         "fields": { "<field or property name>": <value>, ... } } ],
//     "children": [ { ...same form... } ] }
//   A "type" of Transform/RectTransform sets (or turns the transform into) that transform, e.g.
//     { "type": "RectTransform", "fields": { "localPosition": {"x":0,"y":10,"z":0}, "sizeDelta": {"x":200,"y":40} } }
//   VALUES are converted to the member's type with Newtonsoft.Json (numbers, strings, enums by name or number,
//   {"x":..,"y":..} for vectors, {"r":..,"g":..,"b":..,"a":..} for colors, arrays for arrays and List<T>, objects for
//   [Serializable] classes whose members follow the same rules), except:
//     {"ref": "Child/Path"}                        the GameObject at that path inside the same asset ("" = the root);
//                                                  for a member typed as a Component, that object's component of the member's type
//     {"ref": "Child/Path", "component": "Type"}   that object's component named Type
//     {"resource": "Other/Path"}                   Resources.Load of another asset, as the member's type (placeholder for art)
//   A dictionary (a SerializableDictionary) is an object of key: value, each key converted from its name like a value,
//     e.g. { "HOME": {"ref": "Cameras/Home"}, "WEAPON_TREE": {"ref": "Cameras/WeaponTree"} } for enum keys and component values.
//   Fields are set after the whole tree exists, so refs may point anywhere in the asset.
//   A loaded prefab is an inactive template: not in the scene, no messages; Object.Instantiate makes the live copy.
// OTHER ASSETS in the same file: { "type": "MyScriptableObject", "name": "optional", "fields": { ... } } (no components/children)
//   makes an instance of that Object type (ScriptableObject: Awake/OnEnable are called) with the fields set.
// TEXT in a bundle: { "text": "..." } is a TextAsset.
// ASSET BUNDLES: AssetBundle.LoadFromFile(p) / LoadFromMemory(bytes) / WWW.assetBundle read a "<bundle>.bundle.json":
//   { "name": "bundleName", "assets": { "<asset name>": <an object in the prefab, other-asset or text form>, ... } }
//   LoadFromFile(p) reads p if it is that JSON, else p + ".bundle.json", else p with its extension replaced by ".bundle.json".
//   LoadAsset(name) matches the name exactly, case-insensitively, or by its file name without folder and extension.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] m_bytes = new byte[0];
		public TextAsset() { }
		public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }
		public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
		public byte[] bytes { get { return m_bytes; } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		static readonly string[] s_textExt = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml" };
		static Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		static Dictionary<string, string> s_index;

		public static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			Type type = systemTypeInstance ?? typeof(Object);
			string key = path.Replace('\\', '/').Trim('/');
			string ck = key.ToLowerInvariant() + "|" + type.FullName;
			Object o;
			if (s_cache.TryGetValue(ck, out o) && Object.Alive(o)) return o;
			o = LoadUncached(key, type);
			if (o != null) s_cache[ck] = o;
			return o;
		}

		static Object LoadUncached(string key, Type type)
		{
			bool wantsText = type == typeof(Object) || type.IsAssignableFrom(typeof(TextAsset));
			string prefab = FindFile(key + ".prefab.json");
			if (wantsText && (prefab == null || type == typeof(TextAsset)))
				foreach (string ext in s_textExt)
				{
					string f = FindFile(key + ext);
					if (f != null) return new TextAsset { m_bytes = File.ReadAllBytes(f), m_name = Path.GetFileName(key) };
				}
			if (prefab != null)
			{
				Object asset;
				try { asset = AssetReader.Read(JObject.Parse(File.ReadAllText(prefab)), Path.GetFileName(key), type); }
				catch (Exception e) { Debug.LogError("Resources.Load(" + key + "): " + e.Message); return null; }
				return Fit(asset, type);
			}
			if (type == typeof(Object))
				foreach (KeyValuePair<string, string> art in s_artExt)
					if (FindFile(key + art.Key) != null) { type = Engine.FindType(art.Value) ?? type; break; }
			return Placeholder(type, Path.GetFileName(key));
		}

		static readonly Dictionary<string, string> s_artExt = new Dictionary<string, string>
		{
			{ ".png", "UnityEngine.Texture2D" }, { ".jpg", "UnityEngine.Texture2D" }, { ".tga", "UnityEngine.Texture2D" }, { ".psd", "UnityEngine.Texture2D" },
			{ ".wav", "UnityEngine.AudioClip" }, { ".ogg", "UnityEngine.AudioClip" }, { ".mp3", "UnityEngine.AudioClip" }, { ".mat", "UnityEngine.Material" },
		};

		internal static Object Fit(Object asset, Type type)
		{
			if (asset == null || type.IsInstanceOfType(asset)) return asset;
			if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
			return null;
		}

		internal static bool IsArt(Type type)
		{
			return type != typeof(Object) && !type.IsAbstract && typeof(Object).IsAssignableFrom(type) && type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)
				&& !typeof(TextAsset).IsAssignableFrom(type) && !typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(AssetBundle);
		}

		// A blank object of an art type, named after the asset, so code that uses the asset keeps running.
		internal static Object Placeholder(Type type, string name)
		{
			if (!IsArt(type)) return null;
			Object o = null;
			try { o = (Object)Activator.CreateInstance(type, true); }
			catch (Exception)
			{
				ConstructorInfo c = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
				try { if (c != null) o = (Object)c.Invoke(c.GetParameters().Select(p => p.ParameterType == typeof(int) ? (object)1 : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray()); }
				catch (Exception) { }
				if (o == null) { o = (Object)RuntimeHelpers.GetUninitializedObject(type); o.m_id = new Object().m_id; }
			}
			o.m_name = name;
			Engine.s_assets.Add(o);
			return o;
		}

		static string FindFile(string rel)
		{
			string p = Path.Combine(Root, rel);
			if (File.Exists(p)) return p;
			if (s_index == null)
			{
				s_index = new Dictionary<string, string>();
				if (Directory.Exists(Root))
					foreach (string f in Directory.GetFiles(Root, "*", SearchOption.AllDirectories))
						s_index[Path.GetRelativePath(Root, f).Replace('\\', '/').ToLowerInvariant()] = f;
			}
			string found;
			return s_index.TryGetValue(rel.ToLowerInvariant(), out found) && File.Exists(found) ? found : null;
		}

		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			ResourceRequest r = new ResourceRequest { m_asset = Load(path, type) };
			r.Finish();
			return r;
		}

		internal static void ClearCache() { s_cache.Clear(); s_index = null; }

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (string k in s_cache.Where(p => ReferenceEquals(p.Value, assetToUnload)).Select(p => p.Key).ToList()) s_cache.Remove(k);
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			foreach (string k in s_cache.Where(p => !Object.Alive(p.Value)).Select(p => p.Key).ToList()) s_cache.Remove(k);
			AsyncOperation op = new AsyncOperation();
			op.Finish();
			return op;
		}
	}

	// Builds assets from the plain JSON form described at the top of this file.
	internal static class AssetReader
	{
		internal static Object Read(JObject j, string defaultName, Type wanted)
		{
			if (j["components"] == null && j["children"] == null && j["type"] != null)
			{
				Type t = Engine.FindType((string)j["type"]);
				if (t == null || !typeof(Object).IsAssignableFrom(t) || typeof(Component).IsAssignableFrom(t)) throw new Exception("unknown asset type " + j["type"]);
				Object o;
				try { o = (Object)Activator.CreateInstance(t, true); }
				catch (MissingMethodException) { o = Resources.Placeholder(t, defaultName); }
				o.m_name = (string)j["name"] ?? defaultName;
				SetMembers(o, j["fields"] as JObject, null);
				Engine.s_assets.Add(o);
				if (o is ScriptableObject so) so.Wake();
				return o;
			}
			if (j["components"] == null && j["children"] == null && j["text"] != null)
				return new TextAsset((string)j["text"]) { m_name = (string)j["name"] ?? defaultName };
			List<KeyValuePair<Component, JObject>> pending = new List<KeyValuePair<Component, JObject>>();
			GameObject root = Build(j, defaultName, null, pending);
			foreach (KeyValuePair<Component, JObject> p in pending) SetMembers(p.Key, p.Value, root);
			return root;
		}

		static GameObject Build(JObject j, string defaultName, Transform parent, List<KeyValuePair<Component, JObject>> pending)
		{
			GameObject go = new GameObject((string)j["name"] ?? defaultName, true);
			if (j["active"] != null) go.m_activeSelf = (bool)j["active"];
			if (j["layer"] != null) go.layer = (int)j["layer"];
			if (j["tag"] != null) go.tag = (string)j["tag"];
			if (parent != null) { go.m_transform.m_parent = parent; parent.m_children.Add(go.m_transform); }
			if (j["components"] is JArray comps)
				foreach (JObject c in comps.OfType<JObject>())
				{
					string tn = (string)c["type"];
					Type t = Engine.FindType(tn);
					if (t == null || !typeof(Component).IsAssignableFrom(t)) { Debug.LogWarning("prefab " + go.name + ": unknown component type " + tn); continue; }
					Component comp = Engine.AddComponent(go, t);
					if (comp == null) continue;
					if (comp is Behaviour b && c["enabled"] != null) b.m_enabled = (bool)c["enabled"];
					if (c["fields"] is JObject f) pending.Add(new KeyValuePair<Component, JObject>(comp, f));
				}
			if (j["children"] is JArray kids)
				foreach (JObject k in kids.OfType<JObject>()) Build(k, "GameObject", go.m_transform, pending);
			return go;
		}

		internal static void SetMembers(object target, JObject fields, GameObject root)
		{
			if (fields == null) return;
			foreach (KeyValuePair<string, JToken> p in fields)
			{
				Type type = target.GetType();
				FieldInfo f = null; PropertyInfo pr = null;
				for (Type t = type; t != null && f == null && pr == null; t = t.BaseType)
				{
					BindingFlags bf = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
					f = t.GetField(p.Key, bf);
					if (f == null) { pr = t.GetProperty(p.Key, bf); if (pr != null && (pr.GetSetMethod(true) == null || pr.GetIndexParameters().Length > 0)) pr = null; }
				}
				if (f == null && pr == null) { Debug.LogWarning("asset: " + type.Name + " has no member " + p.Key); continue; }
				try
				{
					object v = Convert(p.Value, f != null ? f.FieldType : pr.PropertyType, root);
					if (f != null) f.SetValue(target, v); else pr.SetValue(target, v);
				}
				catch (Exception e) { Debug.LogWarning("asset: cannot set " + type.Name + "." + p.Key + ": " + (e.InnerException ?? e).Message); }
			}
		}

		static object Convert(JToken v, Type type, GameObject root)
		{
			if (v == null || v.Type == JTokenType.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (v is JObject o && o["ref"] != null)
			{
				if (root == null) return null;
				Transform t = ((string)o["ref"]).Trim('/', '.').Length == 0 ? root.m_transform : root.m_transform.Find((string)o["ref"]);
				if (t == null) { Debug.LogWarning("asset: no object at " + o["ref"]); return null; }
				if (o["component"] != null) return t.m_gameObject.GetComponent((string)o["component"]);
				if (typeof(Component).IsAssignableFrom(type)) return t.m_gameObject.GetComponent(type);
				return t.m_gameObject;
			}
			if (v is JObject r && r["resource"] != null)
				return Resources.Load((string)r["resource"], typeof(Object).IsAssignableFrom(type) ? type : typeof(Object));
			if (type.IsArray && v is JArray a)
			{
				Type et = type.GetElementType();
				Array arr = Array.CreateInstance(et, a.Count);
				for (int i = 0; i < a.Count; i++) arr.SetValue(Convert(a[i], et, root), i);
				return arr;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && v is JArray la)
			{
				System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(type);
				foreach (JToken e in la) list.Add(Convert(e, type.GetGenericArguments()[0], root));
				return list;
			}
			Type dt = type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDictionary<,>));
			if (v is JObject dj && dt != null && !type.IsAbstract)
			{
				System.Collections.IDictionary d = (System.Collections.IDictionary)Activator.CreateInstance(type, true);
				Type[] kv = dt.GetGenericArguments();
				foreach (KeyValuePair<string, JToken> e in dj) d[Convert(new JValue(e.Key), kv[0], root)] = Convert(e.Value, kv[1], root);
				return d;
			}
			if (v is JObject jo && type.IsClass && !typeof(Object).IsAssignableFrom(type) && !type.IsGenericType && type != typeof(object) && type != typeof(string))
			{
				object n;
				try { n = Activator.CreateInstance(type, true); } catch (MissingMethodException) { n = RuntimeHelpers.GetUninitializedObject(type); }
				SetMembers(n, jo, root);
				return n;
			}
			if (typeof(Object).IsAssignableFrom(type)) return null;
			return v.ToObject(type);
		}
	}

	public class AssetBundle : Object
	{
		List<KeyValuePair<string, JObject>> m_entries = new List<KeyValuePair<string, JObject>>();
		Dictionary<string, Object> m_loaded = new Dictionary<string, Object>();

		internal static AssetBundle FromJson(string json, string fallbackName)
		{
			JObject j = JObject.Parse(json);
			AssetBundle b = new AssetBundle { m_name = (string)j["name"] ?? fallbackName };
			if (j["assets"] is JObject assets)
				foreach (KeyValuePair<string, JToken> p in assets)
					if (p.Value is JObject o) b.m_entries.Add(new KeyValuePair<string, JObject>(p.Key, o));
			return b;
		}

		internal static string BundleFile(string path)
		{
			if (path.EndsWith(".bundle.json", StringComparison.OrdinalIgnoreCase) && File.Exists(path)) return path;
			if (File.Exists(path + ".bundle.json")) return path + ".bundle.json";
			string alt = Path.ChangeExtension(path, ".bundle.json");
			if (File.Exists(alt)) return alt;
			return File.Exists(path) ? path : null;
		}

		public static AssetBundle LoadFromFile(string path)
		{
			string f = path == null ? null : BundleFile(path);
			if (f == null) { Debug.LogError("Unable to open archive file: " + path); return null; }
			try { return FromJson(File.ReadAllText(f), Path.GetFileNameWithoutExtension(path)); }
			catch (Exception e) { Debug.LogError("AssetBundle " + path + ": " + e.Message); return null; }
		}
		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			try { return FromJson(Encoding.UTF8.GetString(binary), "bundle"); }
			catch (Exception e) { Debug.LogError("AssetBundle from memory: " + e.Message); return null; }
		}

		string Match(string name)
		{
			if (name == null) return null;
			foreach (Func<string, bool> test in new Func<string, bool>[] { k => k == name, k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase),
				k => string.Equals(Path.GetFileNameWithoutExtension(k), Path.GetFileNameWithoutExtension(name), StringComparison.OrdinalIgnoreCase) })
				foreach (KeyValuePair<string, JObject> e in m_entries) if (test(e.Key)) return e.Key;
			return null;
		}

		public bool Contains(string name) { return Match(name) != null; }
		public string[] GetAllAssetNames() { return m_entries.Select(e => e.Key).ToArray(); }

		public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
		public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
		public Object LoadAsset(string name, Type type)
		{
			string key = Match(name);
			if (key == null) return null;
			Object o;
			if (!m_loaded.TryGetValue(key, out o) || !Alive(o))
			{
				try { o = AssetReader.Read(m_entries.First(e => e.Key == key).Value, Path.GetFileNameWithoutExtension(key), type); }
				catch (Exception e) { Debug.LogError("AssetBundle " + name + "/" + key + ": " + e.Message); return null; }
				m_loaded[key] = o;
			}
			return Resources.Fit(o, type ?? typeof(Object));
		}

		public AssetBundleRequest LoadAssetAsync(string name) { return LoadAssetAsync(name, typeof(Object)); }
		public AssetBundleRequest LoadAssetAsync<T>(string name) { return LoadAssetAsync(name, typeof(T)); }
		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			AssetBundleRequest r = new AssetBundleRequest { m_asset = LoadAsset(name, type) };
			r.Finish();
			return r;
		}

		public Object[] LoadAllAssets() { return LoadAllAssets(typeof(Object)); }
		public Object[] LoadAllAssets(Type type) { return m_entries.Select(e => LoadAsset(e.Key, type)).Where(o => o != null).ToArray(); }
		public T[] LoadAllAssets<T>() where T : Object { return LoadAllAssets(typeof(T)).Cast<T>().ToArray(); }

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects) foreach (Object o in m_loaded.Values) Engine.DestroyNow(o);
			m_loaded.Clear();
			m_destroyed = true;
		}
	}
}
