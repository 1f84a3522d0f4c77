using UnityEngine;
using System;

public partial class UIManager
{
	public static UIManager instance;
	public AudioListener UIAudioListener;
	public UICamera UICamera;
}
