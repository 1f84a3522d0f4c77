// Stand-in for UnityEngine.Application (engine): paths, platform, log callbacks, Quit flag read by the runner, level loading.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static bool s_isPlaying, s_quitRequested;
		static LogCallback s_legacyCallback;
		static string s_persistent;
		[ThreadStatic] static bool s_dispatching;

		public static event LogCallback logMessageReceived;
		public static void RegisterLogCallback(LogCallback handler) { s_legacyCallback = handler; }

		internal static void Dispatch(string message, string stack, LogType type)
		{
			if (s_dispatching) return;
			s_dispatching = true;
			try
			{
				if (s_legacyCallback != null) s_legacyCallback(message, stack, type);
				if (logMessageReceived != null) logMessageReceived(message, stack, type);
			}
			catch (Exception e) { Console.Error.WriteLine("[Error] log callback failed: " + e.Message); }
			finally { s_dispatching = false; }
		}

		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return s_isPlaying; } }
		public static bool isWebPlayer { get { return false; } }
		public static RuntimePlatform platform
		{
			get
			{
				if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
				if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
				return RuntimePlatform.LinuxPlayer;
			}
		}
		// Like a player's "<Game>_Data" folder: its parent is the output folder (AppContext.BaseDirectory).
		public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory.TrimEnd('/', '\\'), "Game_Data").Replace('\\', '/'); } }
		public static string persistentDataPath
		{
			get
			{
				if (s_persistent == null)
				{
					string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
					if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "GameStandIn");
					Directory.CreateDirectory(p);
					s_persistent = p;
				}
				return s_persistent;
			}
		}

		public static void Quit() { s_quitRequested = true; }
		/// <summary>
		/// Only logs the address, while Unity opens it with the system's default handler.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		public static void ExternalCall(string functionName, params object[] args) { Debug.Log("ExternalCall: " + functionName); }
		public static void ExternalEval(string script) { }
		/// <summary>
		/// Only logs the name and writes no file, while Unity saves a screenshot under that name.
		/// </summary>
		public static void CaptureScreenshot(string filename) { Debug.Log("CaptureScreenshot: " + filename); }
		public static void CaptureScreenshot(string filename, int superSize) { Debug.Log("CaptureScreenshot: " + filename); }

		public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }
		public static void LoadLevel(string name) { Engine.LoadScene(name); }
		public static void LoadLevel(int index) { Engine.LoadScene(SceneManagement.SceneManager.NameOf(index)); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.LoadScene(name); }
		public static AsyncOperation LoadLevelAsync(int index) { return Engine.LoadScene(SceneManagement.SceneManager.NameOf(index)); }
	}

}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal string m_name;
		internal int m_index;
		public string name { get { return m_name; } }
		public int buildIndex { get { return m_index; } }
	}

	public static class SceneManager
	{
		static List<string> s_names = new List<string>();
		static Scene s_active = new Scene { m_name = "", m_index = -1 };

		public static Scene GetActiveScene() { return s_active; }
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
		public static void LoadScene(int sceneBuildIndex) { Engine.LoadScene(NameOf(sceneBuildIndex)); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.LoadScene(sceneName); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Engine.LoadScene(NameOf(sceneBuildIndex)); }

		// The runner's scene list: the order names were first loaded in stands for the build index.
		internal static string NameOf(int index) { return index >= 0 && index < s_names.Count ? s_names[index] : "Scene" + index; }
		internal static int SetActive(string name)
		{
			int i = s_names.IndexOf(name);
			if (i < 0) { s_names.Add(name); i = s_names.Count - 1; }
			s_active = new Scene { m_name = name, m_index = i };
			return i;
		}
	}
}
