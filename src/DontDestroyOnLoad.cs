/*
 * Keeps this GameObject alive across scene loads, from its Start call onward.
 */
using System;
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour
{
	private void Start()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}
}
