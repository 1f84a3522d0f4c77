// Stand-in for UnityEngine.ScriptableObject (engine): a data asset; CreateInstance makes one, Awake/OnEnable are called.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(string className) { return CreateInstance(Engine.FindType(className)); }
		public static ScriptableObject CreateInstance(Type type)
		{
			// Null here without a log; Unity also logs an error.
			if (type == null || type.IsAbstract) return null;
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.m_name = "";
			Engine.s_assets.Add(so);
			so.Wake();
			return so;
		}
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

		internal void Wake()
		{
			foreach (string m in new[] { "Awake", "OnEnable" })
			{
				MethodInfo mi = null;
				for (Type t = GetType(); t != null && mi == null && t != typeof(ScriptableObject); t = t.BaseType)
					mi = t.GetMethod(m, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (mi == null) continue;
				try { mi.Invoke(this, null); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			}
		}
	}
}
