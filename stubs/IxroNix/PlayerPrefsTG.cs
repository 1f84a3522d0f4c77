// Stand-in for IxroNix PlayerPrefsTG: bools, floats and typed lists kept in PlayerPrefs.
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace IxroNix
{
	public static class PlayerPrefsTG
	{
		public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
		public static float GetFloat(string key) { return PlayerPrefs.GetFloat(key); }
		public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }
		public static bool GetBool(string key, bool defaultValue = false) { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0; }
		public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }

		public static void SetIList<T>(string key, List<T> list)
		{
			PlayerPrefs.SetString(key, typeof(T).AssemblyQualifiedName + "\n" + JsonConvert.SerializeObject(list));
		}

		public static IList GetIList(string key)
		{
			string s = PlayerPrefs.GetString(key, null);
			if (string.IsNullOrEmpty(s)) return null;
			int nl = s.IndexOf('\n');
			Type t = nl > 0 ? Type.GetType(s.Substring(0, nl)) : null;
			if (t == null) return null;
			return (IList)JsonConvert.DeserializeObject(s.Substring(nl + 1), typeof(List<>).MakeGenericType(t));
		}
	}
}
