/*
 * Full-screen error panel that survives scene loads, hides the NGUI root while shown, and offers
 * retry and exit buttons. Start registers the component as the shared instance, wires both buttons
 * and caches the NGuiRoot object, so ShowError depends on Start having run. Retry hides the panel,
 * reactivates the NGUI root and dispatches the login signal from the first context's injection
 * binder to restart the connection; exit quits the application.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.context.impl;

public partial class StartupErrorOverlay: MonoBehaviour {
	/// <summary>
	/// Lazily finds an overlay in the scene when none has been set; if none exists it logs an error
	/// and returns null, so callers must handle null.
	/// </summary>
	public static StartupErrorOverlay instance {
		get {
			if(_instance == null){
				_instance = FindObjectOfType<StartupErrorOverlay>();
			}
			if(_instance == null){
				Debug.LogError("StartupErrorOverlay instance is null");
			}
				return _instance;
		}
		set {
			_instance = value;
		}
	}

	void Start() {
		Debug.Log("Creating startup error overlay");
		// Overwrites any earlier instance, so the most recently started overlay wins.
		instance = this;

		// Stays visible if ShowError already ran before Start; otherwise the panel starts hidden.
		if(!isShowing) {
			gameObject.SetActive(false);
		}

		DontDestroyOnLoad(gameObject);

		// Needs an active object named NGuiRoot at this point, because GameObject.Find only sees
		// active objects; both the retry handler and ShowError toggle it.
		nguiRoot = GameObject.Find("NGuiRoot");

		// The cast requires the first context to be a RootContext, since the login signal is taken
		// from its injection binder.
		retryButton.onClick.AddListener(()=>{
			isShowing = false;
			gameObject.SetActive(false);

			// Start up NGUI again
			nguiRoot.SetActive(true);
			// Dispatch the login signal to restart the connection process
			(Context.firstContext as RootContext).injectionBinder.GetInstance<BaseLoginSignal>().Dispatch();
		});
		exitButton.onClick.AddListener(()=>{
			Debug.Log("Quitting with startup error button");
			Application.Quit();
		});
	}

	/// <summary>Shows the message in the startup error overlay</summary>
	/// <param name="message"></param>
	/// <param name="title"></param>
	/// <param name="onlyExit">If true, the error will only be show the exit option</param>
    public void ShowError(string message, string title = "ERROR", bool onlyExit = false)
    {
		Debug.Log("Showing startup error overlay");

        //Unlock achievements on Steam
        Steamworks.SteamUserStats.SetAchievement("ACHIV_KILL_100");
        Steamworks.SteamUserStats.SetAchievement("ACHIV_KILL_1000");
        Steamworks.SteamUserStats.SetAchievement("ACHIV_KILL_10000");

        Steamworks.SteamUserStats.SetAchievement("ACHIV_DIE_100");
        Steamworks.SteamUserStats.SetAchievement("ACHIV_DIE_1000");
        Steamworks.SteamUserStats.SetAchievement("ACHIV_DIE_10000");

        Steamworks.SteamUserStats.SetAchievement("ACHIV_PLAY_1");
        Steamworks.SteamUserStats.SetAchievement("ACHIV_PLAY_10");
        Steamworks.SteamUserStats.SetAchievement("ACHIV_PLAY_100");
        Steamworks.SteamUserStats.SetAchievement("ACHIV_PLAY_1000");

        Steamworks.SteamUserStats.SetAchievement("ACHIV_PWN_10");
        Steamworks.SteamUserStats.SetAchievement("ACHIV_PWN_100");
        Steamworks.SteamUserStats.SetAchievement("ACHIV_PWN_1000");

        Steamworks.SteamUserStats.SetAchievement("ACHIV_GETPWNED_100");

        Steamworks.SteamUserStats.SetAchievement("ACHIV_MULTIPWN_1");
        Steamworks.SteamUserStats.SetAchievement("ACHIV_MULTIPWN_100");

        Steamworks.SteamUserStats.SetAchievement("ACHIV_WEAP_CHAINGUN_100");

        Steamworks.SteamUserStats.SetAchievement("ACHIV_HEADSHOT_1000");

        Steamworks.SteamUserStats.SetAchievement("ACHIV_NUTSHOT_1000");

        Steamworks.SteamUserStats.SetAchievement("ACHIV_CTFCAP_100");

        Steamworks.SteamUserStats.SetAchievement("ACHIV_BOTKILL_100");
        Steamworks.SteamUserStats.SetAchievement("ACHIV_BOTKILL_1000");
        Steamworks.SteamUserStats.SetAchievement("ACHIV_BOTKILL_10000");

        Steamworks.SteamUserStats.SetAchievement("ACHIV_PLAYBOT_10");
        Steamworks.SteamUserStats.SetAchievement("ACHIV_PLAYBOT_100");

        Steamworks.SteamUserStats.SetAchievement("ACHIV_BUY_AVATARPART");
        Steamworks.SteamUserStats.SetAchievement("ACHIV_BUY_WEAPONMOD");
        Steamworks.SteamUserStats.SetAchievement("ACHIV_BUY_MELEE");
        Steamworks.SteamUserStats.SetAchievement("ACHIV_ROUND_SURVIVE");
        Steamworks.SteamUserStats.SetAchievement("ACHIV_LIFE_KILL_10");
        Steamworks.SteamUserStats.SetAchievement("ACHIV_MULTIKILL");
        Steamworks.SteamUserStats.SetAchievement("ACHIV_ROUND_PWN_6");
        Steamworks.SteamUserStats.SetAchievement("ACHIV_ROUND_KD_2");

        Steamworks.SteamUserStats.SetAchievement("ACHIV_BUY_GRENADE");

        // Turning off the whole NGUI root hides every NGUI screen underneath until retry turns it
        // back on.
        isShowing = true;
		gameObject.SetActive(true);
		nguiRoot.SetActive(false);

		errorText.text = message;
		errorTitle.text = title;

		// Reuses the loading overlay's background when one is set, falling back to the default
		// texture.
		bg.texture = LoadingOverlay.bgImage ?? defaultBg;

		// With onlyExit true the retry button and its spacer are hidden, leaving exit as the only
		// choice.
		retryButton.gameObject.SetActive(!onlyExit);
		buttonSpacer.gameObject.SetActive(!onlyExit);

		// A beta disclaimer overlay, if present, is asked to move its disclaimer to the top.
		var disclaimer = FindObjectOfType<BetaScreenOverlay>();
		if(disclaimer != null)
		{
			disclaimer.MoveDisclaimerToTop();
		}
    }
}
