// Stand-in for UnityEngine.GUIUtility (engine): keyboard/hot control ids, per-control state objects, and the GUI.matrix
// pivot helpers computed for real.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIUtility
	{
		static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
		static readonly Dictionary<KeyValuePair<Type, int>, object> s_States = new Dictionary<KeyValuePair<Type, int>, object>();

		public static int keyboardControl { get; set; }
		public static int hotControl { get; set; }

		internal static int IdOf(string name)
		{
			int id;
			if (!s_Ids.TryGetValue(name, out id)) s_Ids[name] = id = s_Ids.Count + 1;
			return id;
		}
		internal static void NameControl(string name) { IdOf(name); }

		public static object GetStateObject(Type t, int controlID)
		{
			KeyValuePair<Type, int> key = new KeyValuePair<Type, int>(t, controlID);
			object o;
			if (!s_States.TryGetValue(key, out o)) s_States[key] = o = Activator.CreateInstance(t);
			return o;
		}
		public static object QueryStateObject(Type t, int controlID)
		{
			object o;
			return s_States.TryGetValue(new KeyValuePair<Type, int>(t, controlID), out o) ? o : null;
		}

		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector3 p = pivotPoint;
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.Euler(0f, 0f, angle), Vector3.one) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
			Vector3 p = pivotPoint;
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.identity, new Vector3(scale.x, scale.y, 1f)) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}
}
