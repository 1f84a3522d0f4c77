/*
 * Relays Unity engine callbacks (GUI, update, level load, quit, focus) as signals, and lets
 * AssetManager and WebProxy run coroutines on this view through one shared signal that Awake wires
 * up before starting TestContext.
 */
using System.Collections;
using strange.extensions.context.impl;
using Twitch;
using Twitch.Client.Shared.Signals;
using UnityEngine;

public partial class BotBundleTester : ContextView {

    public BotBundleTester()
    {
        // Signals are built in the constructor so they exist before Awake hands them out.
        OnGuiSignal = new OnGuiSignal();
        OnUpdateSignal = new OnUpdateSignal();
        StartCoroutineSignal = new StartCoroutineSignal();
        OnLevelWasLoadedSignal = new OnLevelWasLoadedSignal();
        OnApplicationQuitSignal = new OnApplicationQuitSignal();
        OnApplicationFocusSignal = new OnApplicationFocusSignal();
    }

    private void Awake()
	{
		// The listener is attached before context.Start, so coroutine requests made during startup
		// already have a runner.
		AssetManager.StartCoroutineSignal = StartCoroutineSignal;
		WebProxy.StartCoroutineSignal = StartCoroutineSignal;
		StartCoroutineSignal.AddListener(DoCoroutine);

		context = new TestContext(this, false);
		context.Start();
	}

	private void DoCoroutine(IEnumerator routine)
	{
		StartCoroutine(routine);
	}

	void OnGUI()
	{
		OnGuiSignal.Dispatch();
	}

	private void Update()
	{
		OnUpdateSignal.Dispatch();

		// The flag flips once, on the first frame GlobalGameData.Data is non-null.
		if(!spawned && GlobalGameData.Data != null)
		{
			spawned = true;
		}
	}

	void OnLevelWasLoaded()
	{
		OnLevelWasLoadedSignal.Dispatch();
	}

	void OnApplicationQuit()
	{
		OnApplicationQuitSignal.Dispatch();
	}

	void OnApplicationFocus(bool focused)
	{
		OnApplicationFocusSignal.Dispatch(focused);
	}
}
