using System;
using System.Collections.Generic;
using UnityEngine;

public partial class GameSession
{
	public LocalPlayer LocalPlayer;
	public Spectator Spectator;
	public FlagImposter TeamAFlag;
	public FlagImposter TeamBFlag;
	/// <summary>
	/// Every dictionary is keyed by int and starts null until created. Reading a missing key
	/// through the indexer throws.
	/// </summary>
	public Dictionary<int, RemotePlayer> RemotePlayers;
	public Dictionary<int, Imposter> Imposters;
	public Dictionary<int, DroppedItem> DroppedItems;
	public Dictionary<int, SO_MovingPlatform> MovingPlatforms;
	public Dictionary<int, SO_JumpPad> JumpPads;
	public Dictionary<int, SO_GrenadeLauncher> GrenadeLaunchers;
	public Dictionary<int, SO_Teleporter> Teleporters;
	public Dictionary<int, SO_CapturePoint> CapturePoints;
	public Dictionary<int, SO_Destructible> Destructibles;
	public GameObject ServerObjectContainer;
	public GameObject RemotePlayerContainer;
	public GameObject ImposterContainer;
	public GameObject BulletTracerContainer;
	public GameObject DroppedItemContainer;

	/// <summary>
	/// Forwards to UnityEngine.Object.FindObjectsOfType with the same type, giving subclasses a
	/// protected static entry point.
	/// </summary>
	protected static UnityEngine.Object[] FindObjectsOfType(Type type) { return UnityEngine.Object.FindObjectsOfType(type); }
	/// <summary>
	/// Forwards to UnityEngine.Object.DestroyImmediate, which destroys the object at once instead
	/// of at the end of the frame.
	/// </summary>
	protected static void DestroyImmediate(UnityEngine.Object obj) { UnityEngine.Object.DestroyImmediate(obj); }
}
