/*
 * Shows modal alerts one at a time through a single shared window that is instantiated from a
 * prefab on first use. Create builds a description and queues it. If nothing is current,
 * DisplayNext moves the head of the queue into current and ShowWindow fills the title, icon, body
 * and buttons. A hold-open delay locks the buttons, and Update counts it down. A click reports a
 * ButtonType to the callback, then either shows the next queued alert or hides the window. While
 * an alert stays current, including one created with closeAfterInput false, later alerts wait in
 * the queue.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class AlertWindow : MonoBehaviour
{
	static AlertWindow()
	{
		queuedWindows = new List<AlertWindowDescription>();
	}

	/// <summary>
	/// This overload and the two after it pass -1 seconds, which means no hold-open lock, and close
	/// the alert after input.
	/// </summary>
	public static void Create(string title, string body, Texture2D icon, string yesButton, string noButton)
	{
		Create( title, body, icon, yesButton, noButton, -1, true, null );
	}

	public static void Create(string title, string body, Texture2D icon, string yesButton, string noButton, Action<ButtonType> callback)
	{
		Create( title, body, icon, yesButton, noButton, -1, true, callback );
	}

	public static void Create(string title, string body, Texture2D icon, string yesButton, string noButton, int secondsToHoldOpen)
	{
		Create( title, body, icon, yesButton, noButton, secondsToHoldOpen, true, null );
	}

	public static void Create(string title, string body, Texture2D icon, string yesButton, string noButton, int secondsToHoldOpen, bool closeAfterInput, Action<ButtonType> callback)
	{
		AlertWindowDescription alertWindowDescription = new AlertWindowDescription(title, body, icon, yesButton, noButton, secondsToHoldOpen, closeAfterInput, callback);

		Queue(alertWindowDescription);
	}

	/// <summary>
	/// Reports true while any alert is still queued, even if the window itself is hidden.
	/// </summary>
	public static bool IsVisible
	{
		get
		{
			if (queuedWindows.Count == 0)
			{
				if (window == null) return false;
				return window.uiElement.IsVisible;
			}
			return true;
		}
	}

	private static void Queue(AlertWindowDescription desc)
	{
		queuedWindows.Add(desc);

		// Only starts display when idle. Otherwise the new alert waits until HandleButtonClick
		// advances the queue.
		if (current == null)
			DisplayNext();
	}

	private static bool DisplayNext()
	{
		if (queuedWindows.Count == 0)
			return false;

		// current is set before ShowWindow, because ShowWindow and Update read every field from
		// it.
		current = queuedWindows[0];
		queuedWindows.RemoveAt(0);

		if (window == null)
		{
			var prefab = ResourceBundle.Load("Prefabs/UI/Common/Alert");
			var go = (GameObject)Instantiate(prefab);

			window = go.GetComponent<AlertWindow>();
		}

		window.ShowWindow();

		return true;
	}

	/// <summary>
	/// The child paths are fixed, so the alert prefab must contain each of these objects.
	/// </summary>
	private void Awake()
	{
		uiElement = GetComponent<UI_Element>();

		alertIcon = transform.Find("Content/Alert Icon").GetComponent<UI_Element>();
		messageText = transform.Find("Content/Message Text").GetComponent<UI_Element>();
		buttons = transform.Find("Content/Buttons").GetComponent<UI_Element>();
		background = transform.Find("Content/Background").GetComponent<UI_Element>();

		okButton = transform.Find("Content/Buttons/OkButton").GetComponent<UI_Button>();
		yesButton = transform.Find("Content/Buttons/YesButton").GetComponent<UI_Button>();
		noButton = transform.Find("Content/Buttons/NoButton").GetComponent<UI_Button>();

		headerText = transform.Find("Header/Text").GetComponent<UI_Element>();
		closeButton = transform.Find("Header/X Close Button").GetComponent<UI_Button>();
	}

	private void Start()
	{
		closeButton.UIElement.MouseClick += HandleButtonClick;
		yesButton.UIElement.MouseClick += HandleButtonClick;
		noButton.UIElement.MouseClick += HandleButtonClick;
		okButton.UIElement.MouseClick += HandleButtonClick;
	}

	private void Update()
	{
		if ( timeWindowUnlocks != null )
		{
			if ( timeWindowUnlocks <= DateTime.Now )
			{
				timeWindowUnlocks = null;
				SetYesNoButtons( current.YesButton, current.NoButton, String.Empty );
			}
			else
			{
				// Seconds truncates, so adding 1 rounds up. With 2.4 s left the label shows "(3)",
				// and it shows "(1)" until the lock ends.
				int secondsLeft = timeWindowUnlocks.Value.Subtract( DateTime.Now ).Seconds + 1;
				SetYesNoButtons( current.YesButton, current.NoButton, " (" + secondsLeft + ")" );
			}
		}
	}

	private void SetTitle(string title)
	{
		headerText.GetComponent<GUIText>().text = title;
	}

	private void SetBody(string bodyText)
	{
		messageText.GetComponent<GUIText>().text = bodyText;

		//Magic number for the alert size
		GUITextUtilities.Wordwrap(messageText.GetComponent<GUIText>(), 400 - (alertIcon.GetComponent<GUITexture>().texture != null ? 2*alertIcon.GetComponent<GUITexture>().texture.width : 0));

		float height = messageText.GetComponent<GUIText>().GetScreenRect().height;

		Rect size = background.GetComponent<GUITexture>().pixelInset;
		// Keeps the background's top edge at 136, because y + height = 136, and grows it downward.
		// For example, 40 pixels of text gives height 130 and y 6, and the buttons move to Y 40.
		size.height = 90 + height;
		size.y = 136 - size.height;

		background.GetComponent<GUITexture>().pixelInset = size;

		buttons.Y = 80 - height;
	}

	private void SetIcon(Texture2D tex)
	{
		alertIcon.GetComponent<GUITexture>().texture = tex;
	}

	/// <summary>
	/// If only one of the two texts is set, that text goes on the single OK button. If both are
	/// set, or neither is, the yes/no pair is shown. A non-empty suffix means the delay is still
	/// running, so the buttons are disabled. The no button's label never gets the suffix.
	/// </summary>
	private void SetYesNoButtons(string yesText, string noText, string suffix)
	{
		if (!string.IsNullOrEmpty(yesText) && string.IsNullOrEmpty(noText))
		{
			okButton.UIElement.IsVisible = true;
			okButton.SetText(yesText + suffix);
			okButton.SetDisabled(suffix.Length > 0);

			yesButton.UIElement.IsVisible = false;
			noButton.UIElement.IsVisible = false;
		}
		else if (string.IsNullOrEmpty(yesText) && !string.IsNullOrEmpty(noText))
		{
			okButton.UIElement.IsVisible = true;
			okButton.SetText(noText + suffix);
			okButton.SetDisabled(suffix.Length > 0);

			yesButton.UIElement.IsVisible = false;
			noButton.UIElement.IsVisible = false;
		}
		else
		{
			yesButton.UIElement.IsVisible = true;
			noButton.UIElement.IsVisible = true;

			yesButton.SetText(yesText + suffix);
			yesButton.SetDisabled(suffix.Length > 0);
			noButton.SetText(noText);
			noButton.SetDisabled(suffix.Length > 0);

			okButton.UIElement.IsVisible = false;
		}
	}

	private void SetDelay(int seconds)
	{
		// A value of 0 or less, such as the default -1, leaves no lock.
		timeWindowUnlocks = null;

		if (seconds > 0)
			timeWindowUnlocks = DateTime.Now.Add(new TimeSpan(0, 0, seconds));
	}

	private void HandleButtonClick(UIElementEventArgs args)
	{
		// Clicks are ignored until the hold-open time has passed.
		if (timeWindowUnlocks != null && timeWindowUnlocks > DateTime.Now)
			return;

		if (current.Callback != null)
		{
			if (args.CurrentTarget == yesButton.UIElement)
				current.Callback(ButtonType.YES);

			if (args.CurrentTarget == noButton.UIElement)
				current.Callback(ButtonType.NO);

			// The single OK button always reports YES, even when it shows the no text.
			if (args.CurrentTarget == okButton.UIElement)
				current.Callback(ButtonType.YES);

			if (args.CurrentTarget == closeButton.UIElement)
				current.Callback(ButtonType.CANCEL);
		}


		if (current.CloseAfterInput)
		{
			if (!DisplayNext())
				HideWindow();
		}
	}

	private void HideWindow()
	{
		uiElement.IsVisible = false;
		current = null;
	}

	private void ShowWindow()
	{
		SetTitle(current.Title);
		SetIcon(current.Icon);
		SetBody(current.Body);
		SetYesNoButtons(current.YesButton, current.NoButton, string.Empty);
		SetDelay(current.SecondsToHoldOpen);

		uiElement.IsVisible = true;
	}

	private partial class AlertWindowDescription
	{
		public AlertWindowDescription(string title, string body, Texture2D icon, string yesButton, string noButton, int secondsToHoldOpen, bool closeAfterInput, Action<ButtonType> callback)
		{
			Title = title;
			Body = body;
			Icon = icon;
			YesButton = yesButton;
			NoButton = noButton;
			SecondsToHoldOpen = secondsToHoldOpen;
			CloseAfterInput = closeAfterInput;
			Callback = callback;
		}
	}
}
