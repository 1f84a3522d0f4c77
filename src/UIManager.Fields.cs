using UnityEngine;
using System;

public partial class UIManager
{
	public GameObject HUDContainer;
	/// <summary>
	/// Static, so there is one slot for the whole process, and it stays null until something
	/// assigns it.
	/// </summary>
	public static UIManager instance;
	public GameObject PopupContainer;
	public AudioListener UIAudioListener;
	public UICamera UICamera;
}
