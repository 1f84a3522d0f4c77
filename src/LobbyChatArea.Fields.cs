using Twitch;
using Twitch.DataContracts;
using System;
using UnityEngine;

public partial class LobbyChatArea
{
	public float bgWidth; // also: int=1
	public int ChatCounter;
	public UIDraggablePanel DraggablePanel;
	public float maxTextWidth; // also: int=1
	public GameObject Background;
	public UITable ChatTable;
	public string MyTextPrefabPath;
	public string OtherTextPrefabPath;
}
