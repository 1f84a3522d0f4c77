/*
 * Drives the login screen: on entry it either logs out of a connected home server or resets the
 * form, choosing an email/password (U4ia) form when CredentialsManager.ClientOwnsLogin is set and
 * a token form otherwise. OnGUI builds its styles once, then draws an optional server status panel
 * and the form for the current loginType. A login goes from the form to CredentialsManager, then
 * on success to HomeServerManager.FindAndConnect, and on connection to the tutorial or main menu
 * state. The processingLogin flag, loginStatus and loginError are shared between the drawing code
 * and the async callbacks, which update them for the next OnGUI pass.
 */
using System;
using System.Net;
using System.Text;

using UnityEngine;

public class LoginGameState : GameStateBase
{
	// States
	public enum LoginType
	{
		Token, U4ia
	}

	/// <summary>
	/// Static, so it outlives any one instance of this state. It starts true so the first
	/// Token-form draw begins a token login without a click, and it is cleared when that attempt
	/// starts, so the automatic attempt happens once per run.
	/// </summary>
	public static bool autoTokenLogin = true;

	/// <summary>
	/// Null until ResetLoginScene picks a form; while null, OnGUI draws nothing.
	/// </summary>
	private LoginType? loginType = null;
	private string loginEmail = string.Empty, loginPassword = string.Empty;
	private string loginStatus = string.Empty, loginError = string.Empty;
	/// <summary>
	/// processingLogin is true from the moment a request is sent until a failure callback clears
	/// it; while it is set, the login button only shows loginStatus.
	/// </summary>
	private bool saveEmail = false, processingLogin = false, savePassword = false;
	
	/// <summary>
	/// Filled by ReloadServerStatusDisplay; the status panel is drawn only when this is non-empty.
	/// </summary>
	private string serverStatusText = null;

	// GUI Styles
	private GUIStyle headerLabelStyle = null;
	private GUIStyle regularLabelStyle = null;
	private GUIStyle regularTextBoxStyle = null;
	private GUIStyle loginButtonStyle = null;
	
	private GUIStyle serverStatusTextLabelStyle = null;
	
	private GUIStyle smallToggleStyle = null;

	public LoginGameState()
	{
		AllowBackgroundLoading = true;
	}

    #region Injections

    [Inject]
    public HomeServerManager HomeServerManager
    {
        get;
        set;
    }

    [Inject]
    public Twitch.Client.Shared.Signals.LoadingOverlay.LoadingOverlaySetDataSignal LoadingOverlaySetDataSignal
    {
        get;
        set;
    }

    [Inject]
    public PopupSignal PopupSignal
    {
        set;
        get;
    }

    [Inject]
    public Twitch.Client.Shared.Signals.ExitGameSignal ExitGameSignal
    {
        set;
        get;
    }

    [Inject]
    public Twitch.Client.Shared.Signals.RestartGameSignal RestartGameSignal
    {
        set;
        get;
    }

    [Inject]
    public Twitch.Client.Shared.Signals.GoToGameStateSignal GoToGameStateSignal
    {
        get;
        set;
    }

	#endregion

	public override void OnEnterGameState()
	{
		if (HomeServerManager.IsConnected)
		{
			// Logout if we are on a remote server
			HomeServerManager.Logout();
		}
		else
		{
			ResetLoginScene();
		}
	}

	public override void OnLeaveGameState()
	{
		base.OnLeaveGameState();
	}

	public override void OnLevelWasLoaded()
	{
	}

	public void ResetLoginScene()
	{
		// Blank all loading overlay labels so nothing from a previous screen shows behind the
		// form.
		LoadingOverlaySetDataSignal.Dispatch(new Twitch.Client.Shared.Model.LoadingOverlayData { LargeLabel = string.Empty, SmallLabel = string.Empty, DebugLabel = string.Empty });
		if (CredentialsManager.ClientOwnsLogin)
		{
			loginType = LoginType.U4ia;
			// Prefill the email that DoU4iaLogin stored; empty when none was saved.
			loginEmail = ClientPrefs.GetString("QuickStart.LastLoginEmail", string.Empty);
			// Pre-tick the save-email toggle when a stored email was found, so the next login
			// keeps storing it.
			saveEmail = !string.IsNullOrEmpty(this.loginEmail);

			// Logs in at once, without waiting for a click, only when this instance already holds
			// a password.
			if (!string.IsNullOrEmpty(loginPassword))
			{
				savePassword = true;
				DoU4iaLogin();
			}
		}
		else
		{
			loginType = LoginType.Token;
		}
	}
    
    #region Server Status
	
	public void ReloadServerStatusDisplay()
	{
		string url = WebProxy.MainRESTUri + "Account.svc/getMaintenenaceStatusText";
		// The request is async: the callback runs later and only sets serverStatusText, which the
		// next OnGUI pass picks up.
		WebProxy.GetAsync(url, req =>
		{
			HttpStatusCode statusCode = WWWUtilities.GetStatusCode(req);
			if (statusCode != HttpStatusCode.OK)
            {
				Debug.LogError("Failed to fetch server status: " + WWWUtilities.GetWWWDetails(req));
				if (req.error != null)
				{
					Debug.LogError("www.error: " + req.error);
				}

				// Any non-OK status shows a localized fallback message instead of hiding the
				// panel.
				serverStatusText = LocDataManager.GetString(Twitch.LocStrings.LoginNoServerStatus);
				return;
			}
			
			//parse results
			serverStatusText = Encoding.UTF8.GetString(req.bytes);
			if (serverStatusText != null)
				serverStatusText = serverStatusText.Trim();
		});
	}

    #endregion

	public override void OnGUI()
	{
		LoginType? queryLoginType = this.loginType;
		if (queryLoginType.HasValue)
		{
			

			// Styles are built on the first draw because GUI.skin can only be read inside OnGUI;
			// headerLabelStyle serves as the marker that all six exist.
			if (headerLabelStyle == null)
			{
				// Header
				headerLabelStyle = new GUIStyle(GUI.skin.label);
				headerLabelStyle.font = LoadingOverlay.Font;
				headerLabelStyle.fontStyle = LoadingOverlay.Style;
				headerLabelStyle.fontSize = 20;
				headerLabelStyle.alignment = TextAnchor.MiddleCenter;
				headerLabelStyle.normal.textColor = Color.white;

				// Regular
				regularLabelStyle = new GUIStyle(GUI.skin.label);
				regularLabelStyle.font = LoadingOverlay.Font;
				regularLabelStyle.fontStyle = LoadingOverlay.Style;
				regularLabelStyle.fontSize = 16;
				regularLabelStyle.alignment = TextAnchor.MiddleLeft;
				regularLabelStyle.normal.textColor = Color.white;

				// TextBox
				regularTextBoxStyle = new GUIStyle(GUI.skin.textField);
				regularTextBoxStyle.font = LoadingOverlay.Font;
				regularTextBoxStyle.fontStyle = LoadingOverlay.Style;
				regularTextBoxStyle.fontSize = 16;
				regularTextBoxStyle.alignment = TextAnchor.MiddleLeft;
				regularTextBoxStyle.normal.textColor = Color.white;

				// Buttons
				loginButtonStyle = new GUIStyle(GUI.skin.button);
				loginButtonStyle.font = LoadingOverlay.Font;
				loginButtonStyle.fontStyle = LoadingOverlay.Style;
				loginButtonStyle.fontSize = 20;
				loginButtonStyle.alignment = TextAnchor.MiddleCenter;
				loginButtonStyle.normal.textColor = Color.white;
				
				
                // ServerStatusTextLabel
				serverStatusTextLabelStyle = new GUIStyle(GUI.skin.label);
				serverStatusTextLabelStyle.font = LoadingOverlay.Font;
				serverStatusTextLabelStyle.fontStyle = LoadingOverlay.Style;
				serverStatusTextLabelStyle.fontSize = 16;
				serverStatusTextLabelStyle.alignment = TextAnchor.UpperLeft;
				serverStatusTextLabelStyle.normal.textColor = new Color(0.7f, 0.7f, 0.7f, 1f);
				
                // SmallToggle
				smallToggleStyle = new GUIStyle(GUI.skin.toggle);
				smallToggleStyle.fontStyle = FontStyle.Normal;
				smallToggleStyle.fontSize = 12;
				smallToggleStyle.alignment = TextAnchor.MiddleLeft;
				smallToggleStyle.normal.textColor = new Color(0.7f, 0.7f, 0.7f, 1f);
			}
			
			if (!string.IsNullOrEmpty(serverStatusText))
			{
				DoServerStatusUI();
			}

			LoginType? queryLoginType2 = loginType;
			if (queryLoginType2.HasValue)
			{
				switch (queryLoginType2.Value)
				{
					case LoginType.U4ia:
						DoU4iaLoginUI();
						break;
					case LoginType.Token:
						DoTokenLoginUI();
						break;
				}
			}
		}
	}

	private void DoServerStatusUI()
	{
		Vector2 loginSize = new Vector2(200, 400);
		// Places a 200x400 panel 10 pixels from the left edge, centered vertically: on a
		// 1080-pixel-high screen its top is 540 - 200 = 340.
		GUI.BeginGroup(new Rect(10, Screen.height /2 -loginSize.y/2, loginSize.x, loginSize.y));
		// The grey tint applies only to the background texture; color is reset to white before the
		// box and labels are drawn.
		GUI.color = Color.grey;
		GUI.DrawTexture(new Rect(2, 2, loginSize.x - 4, loginSize.y - 4), LoadingOverlay.LoadingBarTexture);
		GUI.color = Color.white;

		GUI.Box(new Rect(0, 0, loginSize.x, loginSize.y), string.Empty);

		GUI.Label(new Rect(0, 5, loginSize.x, 30), LocDataManager.GetString(Twitch.LocStrings.LoginServerStatusHeader), headerLabelStyle);

		GUI.Label(new Rect(10, 40, loginSize.x - 20, loginSize.y - 50), serverStatusText, serverStatusTextLabelStyle);

		GUI.EndGroup();
	}


	private void DoU4iaLoginUI()
	{
		bool doLogin = false;

		Vector2 loginSize = new Vector2(350, 210);
		// Centers a 350x210 panel: on a 1920x1080 screen it starts at (960 - 175, 540 - 105) =
		// (785, 435). All later rects are relative to it.
		GUI.BeginGroup(new Rect(Screen.width / 2 - loginSize.x / 2, Screen.height / 2 - loginSize.y / 2, loginSize.x, loginSize.y));
		GUI.color = Color.grey;
		GUI.DrawTexture(new Rect(2, 2, loginSize.x - 4, loginSize.y - 4), LoadingOverlay.LoadingBarTexture);
		GUI.color = Color.white;

		GUI.Box(new Rect(0, 0, loginSize.x, loginSize.y), string.Empty);

		GUI.Label(new Rect(0, 5, loginSize.x, 30), LocDataManager.GetString(Twitch.LocStrings.LoginHeader), headerLabelStyle);
		GUI.Label(new Rect(10, 52, 90, 20), LocDataManager.GetString(Twitch.LocStrings.LoginEmail), regularLabelStyle);
		GUI.Label(new Rect(10, 88, 90, 20), LocDataManager.GetString(Twitch.LocStrings.LoginPassword), regularLabelStyle);
		saveEmail = GUI.Toggle(new Rect(new Rect(10, 68, 100, 20)), saveEmail, LocDataManager.GetString(Twitch.LocStrings.LoggingSaveEmail), smallToggleStyle);

		#region Enter Scheme

		// Enter is handled before the fields are drawn. Pressing Enter while the password field
		// has focus sets doLogin, which then acts like a button click.
		if (Event.current.type == EventType.KeyDown)
		{
			// Handle return between the email boxes
			if (Event.current.keyCode == KeyCode.KeypadEnter || Event.current.keyCode == KeyCode.Return)
			{
				if (GUI.GetNameOfFocusedControl() == "EmailField")
				{
					GUI.SetNextControlName("PasswordField");
				}

				if (GUI.GetNameOfFocusedControl() == "PasswordField")
				{
					doLogin = true;
				}
			}
		}

		#endregion

		// These control names are the ones GetNameOfFocusedControl compares against above.
		GUI.SetNextControlName("EmailField");
		loginEmail = GUI.TextField(new Rect(100, 50, 240, 28), loginEmail, regularTextBoxStyle);

		GUI.SetNextControlName("PasswordField");
		// The masking character is the first character of a localized string.
		loginPassword = GUI.PasswordField(new Rect(100, 90, 240, 28), loginPassword, LocDataManager.GetString(Twitch.LocStrings.LoginPasswordPerk)[0], regularTextBoxStyle);

		GUI.color = Color.red;
		GUI.Label(new Rect(10, 120, 330, 40), loginError, regularLabelStyle);
		GUI.color = Color.white;

		if (!processingLogin)
		{
			// doLogin lets an Enter key press take the same validation path as the button.
			if(GUI.Button(new Rect(50, 160, 250, 40), LocDataManager.GetString(Twitch.LocStrings.LoginLogin), loginButtonStyle) || doLogin)
			{
				//validate login
				if (loginEmail ==  string.Empty)
				{
					loginError = LocDataManager.GetString(Twitch.LocStrings.LoginUserError);
				}
				else if (loginPassword == string.Empty)
				{
					loginError = LocDataManager.GetString(Twitch.LocStrings.LoginPassError);
				}
				else
				{
					DoU4iaLogin();
				}
			}
		}
		else
		{
			// While a request is in flight, the button shows progress text and its click result is
			// ignored, so a second submit cannot start.
			GUI.Button(new Rect(50, 160, 250, 40), loginStatus, loginButtonStyle);
		}

		GUI.EndGroup();
	}

	private void DoU4iaLogin()
	{
		LoggingUtilities.ExternalLog("Doing U4ia Login...");

		this.loginStatus = LocDataManager.GetString(Twitch.LocStrings.LoginConnecting);
		this.loginError = string.Empty;
		// Stores the email only when save-email is ticked; otherwise the stored value is blanked,
		// so unticking forgets it.
		ClientPrefs.SetString("QuickStart.LastLoginEmail", saveEmail ? loginEmail : string.Empty);
		// The saved-password entry for this email is always written as empty.
		ClientPrefs.SetString("QuickStart.SavedPassword-" + loginEmail, string.Empty);

		this.processingLogin = true;
		// On failure, the returned error key is mapped through LocDataManager and the button is
		// re-enabled; on success, the flow moves on to connecting to the home server.
		CredentialsManager.DoValvafenLogin(this.loginEmail, this.loginPassword,() =>
		{
			LoginCompleted();
		}, (errorString) =>
		{
			this.loginError = LocDataManager.GetString(errorString);
			this.processingLogin = false;
		});
	}

	private void DoTokenLoginUI()
	{
		
		Vector2 loginSize = new Vector2(350, 210);
		GUI.BeginGroup(new Rect(Screen.width / 2 - loginSize.x / 2, Screen.height / 2 - loginSize.y / 2, loginSize.x, loginSize.y));
		GUI.color = Color.grey;
		GUI.DrawTexture(new Rect(2, 2, loginSize.x - 4, loginSize.y - 4), LoadingOverlay.LoadingBarTexture);
		GUI.color = Color.white;

		GUI.Box(new Rect(0, 0, loginSize.x, loginSize.y), string.Empty);

		GUI.color = Color.red;
		GUI.Label(new Rect(10, 120, 330, 40), loginError, regularLabelStyle);
		GUI.color = Color.white;

		if (!processingLogin)
		{
			// Starts when clicked or, on the first draw only, automatically through
			// autoTokenLogin.
			if (GUI.Button(new Rect(50, 160, 250, 40), LocDataManager.GetString(Twitch.LocStrings.LoginConnection), loginButtonStyle) || autoTokenLogin)
			{
				autoTokenLogin = false;
				LoggingUtilities.ExternalLog("Authenticating token...");
				
				loginStatus = LocDataManager.GetString(Twitch.LocStrings.LoginConnecting);
				loginError = string.Empty;

				this.processingLogin = true;
				// Uses the token held by CredentialsManager. On failure the error is shown and
				// loginType switches to U4ia, so the next OnGUI draws the email and password form.
				CredentialsManager.DoTokenLogin(CredentialsManager.Token, () =>
				{
					LoginCompleted();
				}, (errorString) =>
				{
					this.loginError = LocDataManager.GetString(errorString);
					this.processingLogin = false;
					loginType = LoginType.U4ia;
				});
			}
		}
		else
		{
			GUI.Button(new Rect(50, 160, 250, 40), loginStatus, loginButtonStyle);
		}

		GUI.EndGroup();
	}

	private void LoginCompleted()
	{
		// processingLogin stays true here, so the button keeps showing status while the home
		// server connection runs.
		loginStatus = LocDataManager.GetString(Twitch.LocStrings.LoginConnecting);
		Debug.Log("LoginCompleted");
		ConnectToHomeServer();
	}

	#region Callbacks

	/// <summary>
	/// Shows the given text as the error and re-enables the login button.
	/// </summary>
	private void OnFailureCallback(string errorText)
	{
		loginError = errorText;
		processingLogin = false;
	}

	/// <summary>
	/// Shows an error dialog that exits the game however it is dismissed.
	/// </summary>
	private void OnCannotPatchErrorCallback()
	{
		this.PopupSignal.Dispatch(new Twitch.Client.Shared.Model.Popup.ErrorDialogData
		{
			TitleText = string.Empty,
			BodyText = LocDataManager.GetString(Twitch.LocStrings.ErrorDialogBodyPatN),
			OkButtonText = LocDataManager.GetString(Twitch.LocStrings.OK),
			Callback = delegate(SimpleDialogDismissedType type)
			{
				this.ExitGameSignal.Dispatch();
			}
		}, true);
	}

	/// <summary>
	/// Same dialog shape, but dismissing it restarts the game.
	/// </summary>
	private void OnNeedsPatchErrorCallback()
	{
		this.PopupSignal.Dispatch(new Twitch.Client.Shared.Model.Popup.ErrorDialogData
		{
			TitleText = string.Empty,
			BodyText = LocDataManager.GetString(Twitch.LocStrings.ErrorDialogBodyPatY),
			OkButtonText = LocDataManager.GetString(Twitch.LocStrings.PatchN),
			Callback = delegate(SimpleDialogDismissedType type)
			{
				this.RestartGameSignal.Dispatch();
			}
		}, true);
	}

	private void ConnectToHomeServer()
	{
		// Progress reports overwrite loginStatus, which the disabled button shows; errors
		// re-enable the button and show the message.
		HomeServerManager.FindAndConnect(OnConnectionSuccess, (progressText)=>
		{
			loginStatus = progressText;
		}, (errorText) =>
		{
			loginError = errorText;
			processingLogin = false;
		});
	}

	private void OnConnectionSuccess()
	{
		bool needsTutorial = true;

		// TryGetBoolFlag overwrites needsTutorial. The tutorial is chosen only when the flag
		// exists and is true; when the flag is absent or false, the main menu is chosen.
		if(ProfileManager.Profile.Tracking.TryGetBoolFlag("NeedsGameplayTutorial", out needsTutorial) && needsTutorial)
		{
			this.GoToGameStateSignal.Dispatch(new Twitch.Client.Shared.Model.GameStateTutorialData());
		}
		else
		{
			this.GoToGameStateSignal.Dispatch(new Twitch.Client.Shared.Model.GameStateMainMenuData());
		}
	}
	#endregion
}
