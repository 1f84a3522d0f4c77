// Stand-in for UnityEngine.PlayerPrefs (engine): key/value preferences kept in a JSON file
// (env UNITY_PLAYERPREFS, else <Application.persistentDataPath>/playerprefs.json), written on Save and on quit.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, JToken> s_values;
		static readonly object s_lock = new object();

		static string FilePath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
				return string.IsNullOrEmpty(p) ? Path.Combine(Application.persistentDataPath, "playerprefs.json") : p;
			}
		}

		static Dictionary<string, JToken> Values
		{
			get
			{
				if (s_values == null)
				{
					s_values = new Dictionary<string, JToken>();
					try
					{
						if (File.Exists(FilePath))
							foreach (KeyValuePair<string, JToken> p in JObject.Parse(File.ReadAllText(FilePath))) s_values[p.Key] = p.Value;
					}
					catch (Exception e) { Debug.LogWarning("PlayerPrefs: cannot read " + FilePath + ": " + e.Message); }
				}
				return s_values;
			}
		}

		static T Get<T>(string key, T defaultValue)
		{
			lock (s_lock)
			{
				JToken v;
				if (!Values.TryGetValue(key, out v)) return defaultValue;
				// A value stored as another type is converted when it can be, such as a float read
				// by GetInt; Unity returns the default instead.
				try { return v.ToObject<T>(); } catch (Exception) { return defaultValue; }
			}
		}
		static void Set(string key, JToken value) { lock (s_lock) Values[key] = value; }

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, new JValue(value)); }
		public static void SetFloat(string key, float value) { Set(key, new JValue(value)); }
		public static void SetString(string key, string value) { Set(key, new JValue(value ?? "")); }
		public static bool HasKey(string key) { lock (s_lock) return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { lock (s_lock) Values.Remove(key); }
		public static void DeleteAll() { lock (s_lock) Values.Clear(); }

		public static void Save()
		{
			lock (s_lock)
			{
				if (s_values == null) return;
				try
				{
					string path = FilePath;
					string dir = Path.GetDirectoryName(path);
					if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
					JObject o = new JObject();
					foreach (KeyValuePair<string, JToken> p in s_values) o[p.Key] = p.Value;
					File.WriteAllText(path, o.ToString(Formatting.Indented));
				}
				catch (Exception e) { Debug.LogWarning("PlayerPrefs: cannot write: " + e.Message); }
			}
		}
	}
}
