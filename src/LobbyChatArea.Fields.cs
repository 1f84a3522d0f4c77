using Twitch;
using Twitch.DataContracts;
using System;
using UnityEngine;

public partial class LobbyChatArea
{
	public float bgWidth;
	/// <summary>
	/// Starts at 0.
	/// </summary>
	public int ChatCounter;
	public UIDraggablePanel DraggablePanel;
	public float maxTextWidth;
	public GameObject Background;
	public UITable ChatTable;
	public string MyTextPrefabPath;
	public string OtherTextPrefabPath;
}
