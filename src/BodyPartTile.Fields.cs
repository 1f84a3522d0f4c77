using UnityEngine;
using UI;
using Twitch;

public partial class BodyPartTile
{
	public UITextField CountLabel;
	public UITexture Texture;
}
