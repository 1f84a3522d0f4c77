// Stand-in for UnityEngine.Mesh and UnityEngine.MeshFilter (engine): a mesh keeps its vertex data and submesh triangles; bounds are computed from the vertices.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] m_vertices = new Vector3[0];
		List<int[]> m_submeshes = new List<int[]> { new int[0] };

		public Mesh() { }

		public Vector3[] vertices { get { return (Vector3[])m_vertices.Clone(); } set { m_vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); } }
		public int vertexCount { get { return m_vertices.Length; } }
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector4[] tangents { get; set; } = new Vector4[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector2[] uv2 { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public BoneWeight[] boneWeights { get; set; } = new BoneWeight[0];
		public Matrix4x4[] bindposes { get; set; } = new Matrix4x4[0];
		public Bounds bounds { get; set; }

		public int subMeshCount
		{
			get { return m_submeshes.Count; }
			set
			{
				while (m_submeshes.Count > value && m_submeshes.Count > 1) m_submeshes.RemoveAt(m_submeshes.Count - 1);
				while (m_submeshes.Count < value) m_submeshes.Add(new int[0]);
			}
		}

		public int[] triangles
		{
			get
			{
				List<int> all = new List<int>();
				foreach (int[] s in m_submeshes) all.AddRange(s);
				return all.ToArray();
			}
			set
			{
				m_submeshes = new List<int[]> { value == null ? new int[0] : (int[])value.Clone() };
				RecalculateBounds();
			}
		}

		public int[] GetTriangles(int submesh) { return (int[])m_submeshes[submesh].Clone(); }
		public void SetTriangles(int[] triangles, int submesh)
		{
			// Grows subMeshCount to fit an index past the end and leaves bounds as they were,
			// unlike Unity, which rejects such an index and recalculates bounds.
			if (submesh >= m_submeshes.Count) subMeshCount = submesh + 1;
			m_submeshes[submesh] = triangles == null ? new int[0] : (int[])triangles.Clone();
		}

		public void RecalculateBounds()
		{
			if (m_vertices.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
			Vector3 min = m_vertices[0], max = m_vertices[0];
			foreach (Vector3 v in m_vertices)
			{
				min = Vector3.Min(min, v);
				max = Vector3.Max(max, v);
			}
			bounds = new Bounds((min + max) * 0.5f, max - min);
		}

		public void Clear()
		{
			m_vertices = new Vector3[0];
			m_submeshes = new List<int[]> { new int[0] };
			normals = new Vector3[0];
			tangents = new Vector4[0];
			uv = new Vector2[0];
			uv2 = new Vector2[0];
			colors = new Color[0];
			boneWeights = new BoneWeight[0];
			bounds = new Bounds(Vector3.zero, Vector3.zero);
		}

		internal override Object CloneAsset()
		{
			Mesh m = (Mesh)base.CloneAsset();
			m.m_submeshes = new List<int[]>(m_submeshes);
			return m;
		}
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_mesh;
		bool m_instanced;

		public Mesh sharedMesh { get { return m_mesh; } set { m_mesh = value; m_instanced = false; } }
		public Mesh mesh
		{
			get
			{
				if (m_mesh == null) { m_mesh = new Mesh(); m_instanced = true; }
				else if (!m_instanced)
				{
					Mesh copy = (Mesh)m_mesh.CloneAsset();
					copy.name = m_mesh.name + " Instance";
					m_mesh = copy;
					m_instanced = true;
				}
				return m_mesh;
			}
			set { m_mesh = value; m_instanced = value != null; }
		}
	}
}
