using Twitch;
using strange.extensions.signal.impl;
using UnityEngine;

public partial class CustomMapDialog
{
	public float DescriptionWidth;
}
