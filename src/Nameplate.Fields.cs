using UnityEngine;
using Twitch;
using Twitch.DataContracts;

public partial class Nameplate
{
	public float AdditionalYOffset;
	public GUITexture armorBar;
	public GUITexture barBackground;
	public float beaconEndsAt;
	public bool BeaconJammed;
	public float beaconStartedAt;
	public GameObject Container;
	public float FriendlyNameplateRange;
	public GUITexture healthBar;
	public GUITexture icon;
	public GUIText iconTime;
	public bool isBeacon;
	public bool isVisible;
	public int layerMask;
	public GUIText nameplate;
	public float NameplateRange;
	public CapsuleCollider playerCapsule;
	public string pwnButtonString;
	public float pwnWindowSeconds;
	public Twitch.DataContracts.GameServer.NameplateUpdate.NameplateState ServerSettings;
	public float SilhouetteRange;
	public float startingBarBackgroundAlpha;
	public float startingHealthBarAlpha;
	public float timeMadeVisible;
	public float timePwnPrompterStarted;
	public float timePwnStarted;
	public bool triedPwnFromTooFar;
	public bool wasDeadLastFrame;
	public bool wasHostile;
	public Color white;
}
