// Stand-in for UnityEngine.JsonUtility (engine): hands on to Newtonsoft.Json with Unity's rules
// (public fields and [SerializeField] fields; no properties).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class JsonUtility
	{
		class FieldsOnly : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				List<MemberInfo> list = new List<MemberInfo>();
				for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
							list.Add(f);
				return list;
			}
			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty p = base.CreateProperty(member, memberSerialization);
				p.Readable = p.Writable = true;
				return p;
			}
		}

		static readonly JsonSerializerSettings s_settings = new JsonSerializerSettings
		{
			ContractResolver = new FieldsOnly(),
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
			ObjectCreationHandling = ObjectCreationHandling.Replace,
		};

		public static string ToJson(object obj) { return ToJson(obj, false); }
		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, s_settings);
		}
		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
		/// <summary>
		/// A top-level JSON array deserializes here; Unity's JsonUtility throws, as it needs an
		/// object at the top.
		/// </summary>
		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			return JsonConvert.DeserializeObject(json, type, s_settings);
		}
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
			JsonConvert.PopulateObject(json, objectToOverwrite, s_settings);
		}
	}
}
