using System.Collections;
using strange.extensions.context.impl;
using Twitch;
using Twitch.Client.Shared.Signals;
using UnityEngine;

public partial class RootContextView
{
	public Transform Bottom;
	public Transform BottomLeft;
	public Transform BottomRight;
	public Camera Camera;
	public Transform Center;
	public Transform Left;
	public OnApplicationFocusSignal OnApplicationFocusSignal;
	public OnApplicationQuitSignal OnApplicationQuitSignal;
	public OnGuiSignal OnGuiSignal;
	public OnLevelWasLoadedSignal OnLevelWasLoadedSignal;
	public OnUpdateSignal OnUpdateSignal;
	public Transform Right;
	public StartCoroutineSignal StartCoroutineSignal;
	public Transform Top;
	public Transform TopLeft;
	public Transform TopRight;
}
