/*
 * Root view of the app that survives scene loads and relays Unity callbacks (OnGUI, Update, level
 * loads, quit and focus) as signals. The constructor creates the signals. Start hands the
 * coroutine signal to AssetManager and WebProxy, routes it to this behaviour, then builds and
 * starts RootContext. GetAnchor maps an anchor direction to one of its screen anchor transforms.
 */
using System.Collections;
using strange.extensions.context.impl;
using Twitch;
using Twitch.Client.Shared.Signals;
using UnityEngine;

public partial class RootContextView : ContextView, IAnchoredView
{
	public RootContextView()
	{
		this.OnGuiSignal = new OnGuiSignal();
		this.OnUpdateSignal = new OnUpdateSignal();
		this.StartCoroutineSignal = new StartCoroutineSignal();
		this.OnLevelWasLoadedSignal = new OnLevelWasLoadedSignal();
		this.OnApplicationQuitSignal = new OnApplicationQuitSignal();
		this.OnApplicationFocusSignal = new OnApplicationFocusSignal();
	}

	private void Start()
	{
		Object.DontDestroyOnLoad(base.gameObject);
		AssetManager.StartCoroutineSignal = this.StartCoroutineSignal;
		WebProxy.StartCoroutineSignal = this.StartCoroutineSignal;
		// Lets code that is not a MonoBehaviour run coroutines by dispatching them on this signal;
		// they then run on this object.
		this.StartCoroutineSignal.AddListener(new System.Action<IEnumerator>(this.DoCoroutine));
		// The listener is added before the context starts, so coroutines dispatched during startup
		// reach it.
		this.context = new RootContext(this, false);
		this.context.Start();
	}

	private void DoCoroutine(IEnumerator routine)
	{
		base.StartCoroutine(routine);
	}

	private void OnGUI()
	{
		this.OnGuiSignal.Dispatch();
	}

	private void Update()
	{
		this.OnUpdateSignal.Dispatch();
	}

	private void OnLevelWasLoaded()
	{
		this.OnLevelWasLoadedSignal.Dispatch();
	}

	private void OnApplicationQuit()
	{
		this.OnApplicationQuitSignal.Dispatch();
	}

	private void OnApplicationFocus(bool focused)
	{
		this.OnApplicationFocusSignal.Dispatch(focused);
		// The focus signal goes out at once, but the cursor lock changes one frame later: confined
		// when focused, free otherwise.
		base.StartCoroutine(this.WaitForFrame(focused));
	}

	private IEnumerator WaitForFrame(bool focused)
	{
		yield return null;
		if (focused)
		{
			Cursor.lockState = CursorLockMode.Confined;
		}
		else
		{
			Cursor.lockState = CursorLockMode.None;
		}
	}

	public Transform GetAnchor(AnchorDirection dir)
	{
		switch (dir)
		{
		case AnchorDirection.TOP_LEFT:
			return this.TopLeft;
		case AnchorDirection.LEFT:
			return this.Left;
		case AnchorDirection.BOTTOM_LEFT:
			return this.BottomLeft;
		case AnchorDirection.TOP:
			return this.Top;
		case AnchorDirection.CENTER:
			return this.Center;
		case AnchorDirection.BOTTOM:
			return this.Bottom;
		case AnchorDirection.TOP_RIGHT:
			return this.TopRight;
		case AnchorDirection.RIGHT:
			return this.Right;
		case AnchorDirection.BOTTOM_RIGHT:
			return this.BottomRight;
		case AnchorDirection.WORLD:
			// WORLD has no screen anchor and returns null.
			return null;
		default:
			// Unknown directions log a warning and fall back to Center.
			Debug.LogWarning("Navigation could not find the correct AnchorDirection for: " + dir);
			return this.Center;
		}
	}
}
