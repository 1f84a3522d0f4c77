// Stand-in for UnityEngine.Screen, Resolution, Cursor, SystemInfo, Caching and Analytics (engine): plain state, no display.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
		public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
	}

	public static class Screen
	{
		static int s_width = 1920, s_height = 1080;
		static bool s_fullScreen;

		public static int width { get { return s_width; } }
		public static int height { get { return s_height; } }
		/// <summary>
		/// Always 96 here; Unity gives the display's dpi, or 0 when unknown.
		/// </summary>
		public static float dpi { get { return 96f; } }
		public static bool fullScreen { get { return s_fullScreen; } set { s_fullScreen = value; } }
		public static bool lockCursor { get { return Cursor.lockState == CursorLockMode.Locked; } set { Cursor.lockState = value ? CursorLockMode.Locked : CursorLockMode.None; Cursor.visible = !value; } }
		public static Resolution currentResolution { get { return new Resolution { width = 1920, height = 1080, refreshRate = 60 }; } }
		public static Resolution[] resolutions
		{
			get
			{
				return new[] { new Resolution { width = 1280, height = 720, refreshRate = 60 }, new Resolution { width = 1600, height = 900, refreshRate = 60 }, new Resolution { width = 1920, height = 1080, refreshRate = 60 } };
			}
		}
		public static void SetResolution(int width, int height, bool fullscreen) { s_width = width; s_height = height; s_fullScreen = fullscreen; }
		/// <summary>
		/// preferredRefreshRate is ignored here; Unity applies it in full-screen mode.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) { SetResolution(width, height, fullscreen); }
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
		public static CursorLockMode lockState { get; set; }
	}

	public static class SystemInfo
	{
		public static string graphicsDeviceVersion { get { return "Null 1.0 [stand-in]"; } }
		public static bool supportsImageEffects { get { return true; } }
	}

	public static class Caching
	{
		public static bool Authorize(string name, string domain, long size, string signature) { return true; }
	}
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok = 0 }

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData) { Debug.Log("Analytics: " + customEventName); return AnalyticsResult.Ok; }
		public static AnalyticsResult CustomEvent(string customEventName) { return CustomEvent(customEventName, null); }
	}
}
