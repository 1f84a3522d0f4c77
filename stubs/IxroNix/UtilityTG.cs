// Stand-in for IxroNix UtilityTG's static helpers (coroutines without a host, delayed and conditional calls, filtering).
// Global namespace on purpose: IxroNix.UtilityTG is a namespace (for LogObject), and the game calls UtilityTG.X from files that import IxroNix.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class UtilityTG
{
	public class LogObject : IxroNix.UtilityTG.LogObject
	{
		LogObject() : base(Color.white, "", Level.NONE) { }
	}

	class Host : MonoBehaviour { }
	static Host s_host;

	public static Coroutine StartCoroutine(IEnumerator routine)
	{
		if (s_host == null)
		{
			GameObject go = new GameObject("UtilityTG");
			UnityEngine.Object.DontDestroyOnLoad(go);
			s_host = go.AddComponent<Host>();
		}
		return s_host.StartCoroutine(routine);
	}

	public static IEnumerator DelayedInvoke(float seconds, Action action)
	{
		yield return new WaitForSeconds(seconds);
		action();
	}

	public static Coroutine AsyncRelay(Func<bool> condition, Action action) { return StartCoroutine(Relay(condition, action)); }

	static IEnumerator Relay(Func<bool> condition, Action action)
	{
		while (!condition()) yield return null;
		action();
	}

	public static List<T> Where<T>(IEnumerable<T> source, Func<T, bool> predicate)
	{
		List<T> list = new List<T>();
		if (source != null) foreach (T item in source) if (predicate(item)) list.Add(item);
		return list;
	}

	public static T GetRandomEntry<T>(IList<T> list) { return list == null || list.Count == 0 ? default(T) : list[UnityEngine.Random.Range(0, list.Count)]; }
}
