// Stand-in for the CodeStage Anti-Cheat Toolkit detectors (CodeStage.AntiCheat.Detectors): components that start and stop detection and never report anything.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.Detectors
{
	public abstract class ActDetectorBase : MonoBehaviour
	{
		public bool autoStart = true;
		public bool autoDispose = true;
		public bool keepAlive = true;

		public bool IsRunning { get; protected set; }
	}

	public class InjectionDetector : ActDetectorBase
	{
		public static InjectionDetector Instance { get; private set; }

		void Awake() { if (Instance == null) Instance = this; }
		void OnDestroy() { if (Instance == this) Instance = null; }

		public static void StartDetection(Action<string> callback) { if (Instance != null) Instance.IsRunning = true; }
		public static void StopDetection() { if (Instance != null) Instance.IsRunning = false; }
	}

	public class SpeedHackDetector : ActDetectorBase
	{
		public static SpeedHackDetector Instance { get; private set; }

		void Awake() { if (Instance == null) Instance = this; }
		void OnDestroy() { if (Instance == this) Instance = null; }

		public static void StartDetection(Action callback) { if (Instance != null) Instance.IsRunning = true; }
		public static void StopDetection() { if (Instance != null) Instance.IsRunning = false; }
	}

	public class TimeCheatingDetector : ActDetectorBase
	{
		public static TimeCheatingDetector Instance { get; private set; }

		void Awake() { if (Instance == null) Instance = this; }
		void OnDestroy() { if (Instance == this) Instance = null; }

		public static void StartDetection(Action callback) { if (Instance != null) Instance.IsRunning = true; }
		public static void StopDetection() { if (Instance != null) Instance.IsRunning = false; }
	}

	public class WallHackDetector : ActDetectorBase
	{
		public static WallHackDetector Instance { get; private set; }

		void Awake() { if (Instance == null) Instance = this; }
		void OnDestroy() { if (Instance == this) Instance = null; }

		public static void StartDetection(Action callback, Vector3 servicesPosition) { if (Instance != null) Instance.IsRunning = true; }
		public static void StopDetection() { if (Instance != null) Instance.IsRunning = false; }
	}
}
