using System.Collections;
using strange.extensions.context.impl;
using Twitch;
using Twitch.Client.Shared.Signals;
using UnityEngine;

public partial class BotBundleTester
{
	public OnApplicationFocusSignal OnApplicationFocusSignal;
	public OnApplicationQuitSignal OnApplicationQuitSignal;
	public OnGuiSignal OnGuiSignal;
	public OnLevelWasLoadedSignal OnLevelWasLoadedSignal;
	public OnUpdateSignal OnUpdateSignal;
	public bool spawned;
	public StartCoroutineSignal StartCoroutineSignal;
}
