using System;
using Twitch;
using UnityEngine;

public partial class LobbyMapVoteTile
{
	public string MapId;
	public UILabel VoteCount;
	public UILabel MapName;
	public GameObject HoverState;
	public GameObject NonSelectedState;
	public UITexture Texture;
}
