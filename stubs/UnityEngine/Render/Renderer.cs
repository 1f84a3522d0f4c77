// Stand-in for UnityEngine.Renderer and its kinds (engine): keeps materials, flags and settings; bounds come from the mesh and the transform; nothing is drawn.
using System;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_materials = new Material[0];
		bool m_enabled = true;

		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
		/// <summary>
		/// True whenever enabled and active, unlike Unity, which reports whether any camera
		/// actually renders it.
		/// </summary>
		public bool isVisible { get { return m_enabled && gameObject != null && gameObject.activeInHierarchy; } }
		public bool castShadows { get { return shadowCastingMode != ShadowCastingMode.Off; } set { shadowCastingMode = value ? ShadowCastingMode.On : ShadowCastingMode.Off; } }
		public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
		public bool receiveShadows { get; set; } = true;
		public LightProbeUsage lightProbeUsage { get; set; } = LightProbeUsage.BlendProbes;

		public Material sharedMaterial
		{
			get { return m_materials.Length > 0 ? m_materials[0] : null; }
			set
			{
				Material[] m = m_materials.Length > 0 ? (Material[])m_materials.Clone() : new Material[1];
				m[0] = value;
				m_materials = m;
			}
		}
		public Material[] sharedMaterials
		{
			get { return (Material[])m_materials.Clone(); }
			set { m_materials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		Material Own(Material m)
		{
			if (m == null || m.m_owner == this) return m;
			Material copy = new Material(m);
			copy.name = m.name + " (Instance)";
			copy.m_owner = this;
			return copy;
		}
		public Material material
		{
			get
			{
				if (m_materials.Length == 0) return null;
				Material m = Own(m_materials[0]);
				if (m != m_materials[0]) sharedMaterial = m;
				return m;
			}
			set { sharedMaterial = value; }
		}
		public Material[] materials
		{
			get
			{
				Material[] m = new Material[m_materials.Length];
				for (int i = 0; i < m.Length; i++) m[i] = Own(m_materials[i]);
				m_materials = m;
				return (Material[])m.Clone();
			}
			set { sharedMaterials = value; }
		}

		internal virtual Bounds LocalBounds()
		{
			MeshFilter f = gameObject != null ? GetComponent<MeshFilter>() : null;
			return f != null && f.sharedMesh != null ? f.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
		}
		public Bounds bounds { get { return Physics.WorldBounds(transform, LocalBounds()); } }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		Bounds m_localBounds;
		bool m_hasLocalBounds;

		public Mesh sharedMesh { get; set; }
		public Transform[] bones { get; set; } = new Transform[0];
		public bool updateWhenOffscreen { get; set; }
		public Bounds localBounds { get { return LocalBounds(); } set { m_localBounds = value; m_hasLocalBounds = true; } }

		internal override Bounds LocalBounds()
		{
			if (m_hasLocalBounds) return m_localBounds;
			return sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
		}
	}

	public class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
	}

	public class LineRenderer : Renderer
	{
		Vector3[] m_positions = new Vector3[0];

		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public int positionCount
		{
			get { return m_positions.Length; }
			set
			{
				Vector3[] p = new Vector3[Math.Max(0, value)];
				Array.Copy(m_positions, p, Math.Min(p.Length, m_positions.Length));
				m_positions = p;
			}
		}
		public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
		public Vector3 GetPosition(int index) { return m_positions[index]; }
		public void SetPositions(Vector3[] positions)
		{
			Array.Copy(positions, m_positions, Math.Min(positions.Length, m_positions.Length));
		}
	}
}
