using UnityEngine;
using System.Collections.Generic;
using System;

public partial class AlertWindow
{
	public UI_Element alertIcon;
	public UI_Element background;
	public UI_Element buttons;
	public UI_Button closeButton;
	public UI_Element headerText;
	public UI_Element messageText;
	public UI_Button noButton;
	public UI_Button okButton;
	/// <summary>
	/// Static, so the queue and the current description are shared by all AlertWindow instances.
	/// </summary>
	static List<AlertWindow.AlertWindowDescription> queuedWindows;
	public DateTime? timeWindowUnlocks;
	public UI_Element uiElement;
	/// <summary>
	/// Static, shared by every instance.
	/// </summary>
	public static AlertWindow window;
	public UI_Button yesButton;
	private static AlertWindow.AlertWindowDescription current;

	private partial class AlertWindowDescription
	{
		public string Title;
		public string Body;
		public Texture2D Icon;
		public string YesButton;
		public string NoButton;
		public int SecondsToHoldOpen;
		public bool CloseAfterInput;
		public Action<ButtonType> Callback;
	}
}
