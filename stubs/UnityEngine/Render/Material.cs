// Stand-in for UnityEngine.Material and UnityEngine.Shader (engine): a material keeps the property values set on it; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
		static readonly Dictionary<string, int> s_ids = new Dictionary<string, int>();
		static readonly List<string> s_names = new List<string>();

		public static int globalMaximumLOD { get; set; } = int.MaxValue;
		public int maximumLOD { get; set; } = int.MaxValue;
		public bool isSupported { get { return true; } }

		public static Shader Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			Shader s;
			// Makes and keeps a shader for any non-empty name, unlike Unity, which gives null for
			// a shader it cannot find.
			if (!s_shaders.TryGetValue(name, out s) || s == null) { s = new Shader(); s.name = name; s_shaders[name] = s; }
			return s;
		}

		public static int PropertyToID(string name)
		{
			int id;
			if (!s_ids.TryGetValue(name, out id)) { id = s_names.Count; s_ids[name] = id; s_names.Add(name); }
			return id;
		}

		internal static string IDToName(int id) { return id >= 0 && id < s_names.Count ? s_names[id] : "#" + id; }
	}

	public class Material : Object
	{
		Dictionary<string, float> m_floats = new Dictionary<string, float>();
		Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		Dictionary<string, Vector4> m_vectors = new Dictionary<string, Vector4>();
		Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
		internal Renderer m_owner;

		Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			renderQueue = source.renderQueue;
			CopyPropertiesFromMaterial(source);
		}

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void CopyPropertiesFromMaterial(Material mat)
		{
			m_floats = new Dictionary<string, float>(mat.m_floats);
			m_colors = new Dictionary<string, Color>(mat.m_colors);
			m_vectors = new Dictionary<string, Vector4>(mat.m_vectors);
			m_textures = new Dictionary<string, Texture>(mat.m_textures);
		}

		internal override Object CloneAsset()
		{
			Material m = (Material)base.CloneAsset();
			m.m_owner = null;
			m.CopyPropertiesFromMaterial(this);
			return m;
		}

		public bool HasProperty(string name)
		{
			// True only for properties set on this material, unlike Unity, which answers from the
			// shader's property list.
			return m_floats.ContainsKey(name) || m_colors.ContainsKey(name) || m_vectors.ContainsKey(name) || m_textures.ContainsKey(name);
		}
		public bool HasProperty(int nameID) { return HasProperty(Shader.IDToName(nameID)); }

		public void SetFloat(string name, float value) { m_floats[name] = value; }
		public void SetFloat(int nameID, float value) { SetFloat(Shader.IDToName(nameID), value); }
		public float GetFloat(string name) { float v; return m_floats.TryGetValue(name, out v) ? v : 0f; }
		public float GetFloat(int nameID) { return GetFloat(Shader.IDToName(nameID)); }
		public void SetInt(string name, int value) { SetFloat(name, value); }
		public int GetInt(string name) { return (int)GetFloat(name); }
		public void SetColor(string name, Color value) { m_colors[name] = value; }
		public void SetColor(int nameID, Color value) { SetColor(Shader.IDToName(nameID), value); }
		public Color GetColor(string name) { Color v; return m_colors.TryGetValue(name, out v) ? v : new Color(0f, 0f, 0f, 0f); }
		public Color GetColor(int nameID) { return GetColor(Shader.IDToName(nameID)); }
		public void SetVector(string name, Vector4 value) { m_vectors[name] = value; }
		public void SetVector(int nameID, Vector4 value) { SetVector(Shader.IDToName(nameID), value); }
		public Vector4 GetVector(string name) { Vector4 v; return m_vectors.TryGetValue(name, out v) ? v : new Vector4(0f, 0f, 0f, 0f); }
		public void SetTexture(string name, Texture value) { m_textures[name] = value; }
		public void SetTexture(int nameID, Texture value) { SetTexture(Shader.IDToName(nameID), value); }
		public Texture GetTexture(string name) { Texture v; return m_textures.TryGetValue(name, out v) ? v : null; }
		public Texture GetTexture(int nameID) { return GetTexture(Shader.IDToName(nameID)); }
	}
}
