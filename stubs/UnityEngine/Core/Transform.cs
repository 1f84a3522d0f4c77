// Stand-in for UnityEngine.Transform (engine): keeps the hierarchy and local/world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();
		internal Vector3 m_localPosition = Vector3.zero;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
		public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(m_localPosition, m_localRotation, m_localScale);
				return m_parent == null ? local : m_parent.localToWorldMatrix * local;
			}
		}
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 w = m_localRotation * Vector3.Scale(m_localScale, p) + m_localPosition;
			return m_parent == null ? w : m_parent.TransformPoint(w);
		}
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 l = m_parent == null ? p : m_parent.InverseTransformPoint(p);
			return Div(Quaternion.Inverse(m_localRotation) * (l - m_localPosition), m_localScale);
		}
		public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 TransformDirection(float x, float y, float z) { return TransformDirection(new Vector3(x, y, z)); }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
		public Vector3 InverseTransformDirection(float x, float y, float z) { return InverseTransformDirection(new Vector3(x, y, z)); }
		public Vector3 InverseTransformVector(Vector3 v) { return InverseTransformPoint(v) - InverseTransformPoint(Vector3.zero); }
		static Vector3 Div(Vector3 a, Vector3 s) { return new Vector3(s.x == 0 ? 0 : a.x / s.x, s.y == 0 ? 0 : a.y / s.y, s.z == 0 ? 0 : a.z / s.z); }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo) { position += relativeTo == Space.World ? translation : TransformDirection(translation); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }
		public void Translate(Vector3 translation, Transform relativeTo) { position += relativeTo == null ? translation : relativeTo.TransformDirection(translation); }
		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) m_localRotation = m_localRotation * q;
			else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }
		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if (relativeTo == Space.Self) m_localRotation = m_localRotation * Quaternion.AngleAxis(angle, axis);
			else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp);
		}

		public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
		public void SetParent(Transform parent) { SetParent(parent, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == this) return;
			for (Transform t = p; t != null; t = t.m_parent) if (t == this) return;
			Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
			bool wasActive = m_gameObject.activeInHierarchy;
			if (m_parent != null) m_parent.m_children.Remove(this);
			m_parent = p;
			if (p != null) p.m_children.Add(this);
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				m_localScale = p == null ? scale : Div(scale, p.lossyScale);
			}
			Engine.OnParentChanged(m_gameObject, wasActive);
		}

		public Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int index) { return m_children[index]; }
		/// <summary>
		/// Root objects always give 0 here; Unity gives their place among the scene's roots.
		/// </summary>
		public int GetSiblingIndex() { return m_parent == null ? 0 : m_parent.m_children.IndexOf(this); }
		/// <summary>
		/// On a root object this does nothing here, while Unity reorders the scene's roots.
		/// </summary>
		public void SetSiblingIndex(int index)
		{
			if (m_parent == null) return;
			m_parent.m_children.Remove(this);
			m_parent.m_children.Insert(Math.Max(0, Math.Min(index, m_parent.m_children.Count)), this);
		}
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t != null; t = t.m_parent) if (t == parent) return true;
			return false;
		}
		public Transform Find(string name)
		{
			if (name == null) return null;
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform c in t.m_children) if (!c.m_destroyed && c.m_gameObject.m_name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		/// <summary>
		/// Iterates a copy here, so children can be reparented inside the loop; Unity's enumerator
		/// indexes the live children and skips some when they leave.
		/// </summary>
		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
	}
}
