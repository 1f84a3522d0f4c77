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
	public float mouseMovedAfterPress;
	public float mousePressedAt;
	public float mouseThrowSpeed;
	public RemotePlayer playerModel;
	public GameObject PlayerModelHolder;
	public PwnDefinition pwnDefinition;
	public float timeSinceWaitAnim;
	/// <summary>
	/// Sized at six slots each, and an index outside 0 to 5 throws.
	/// </summary>
	private GameObject[] BodyParts = new GameObject[6];
	private Renderer[] MeshRenderers = new Renderer[6];
	private List<Transform[]> boneAssociations = new List<Transform[]>();
	private Dictionary<string, Transform> playerBones = new Dictionary<string, Transform>();
	private List<Material> MaterialsToDestroy = new List<Material>();
	public PwnResource DefaultPwnResource;
	public float PlayWaitAnimEvery;
	public float PlayWaitAnimLength;
	private AudioItem pwnSound;
}
