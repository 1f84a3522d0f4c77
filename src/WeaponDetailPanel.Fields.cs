using System;
using System.Collections.Generic;
using System.Text;
using Twitch;
using Twitch.DataContracts.Profile;
using UnityEngine;

public partial class WeaponDetailPanel
{
	public string ID;
	public float LowerClipText;
	public Texture Texture;
	public float UpperClipText;
}
