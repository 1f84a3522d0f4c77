using Twitch;
using System;
using System.Collections.Generic;
using System.Linq;
using Twitch.DataContracts.GameServer;
using UnityEngine;

public partial class CharacterPreview
{
	public GameObject characterWeaponGO;
	public PlayerAvatarLoadoutData currentAvatarLoadout;
	public PlayerWeaponData currentWeaponData;
	public Color HighlightColor;
	public int highlightedPartIndex;
	public float HighlightWidth;
	public bool isOpenGl;
	public bool IsWeaponView;
	public Vector3 lastMouse;
	public float mouseMovedAfterPress; // also: int=3
	public float mousePressedAt; // also: int=5
	public float mouseThrowSpeed;
	public RemotePlayer playerModel;
	public UnityEngine.Object PlayerModelHolder;
	public PwnDefinition pwnDefinition;
	public float timeSinceWaitAnim; // also: int=6
}
