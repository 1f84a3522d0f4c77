using System;
using UnityEngine;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.GameServer;

public partial class Imposter
{
	public int currentAttachedObjectId;
	/// <summary>
	/// No initializer, so it is null until assigned. Values are stored boxed as object.
	/// </summary>
	public System.Collections.Generic.Dictionary<ParameterKey, object> CustomProperties;
	public int lastMovementUpdateTimestamp;
	public bool lockToMapEdge;
	public Texture2D minimapIcon;
	public Color minimapIconColor;
	public float SecondsToLiveAfterRemoved;
	public bool strategicOverlayOnly;
	public Vector2 minimapIconOffset;
	/// <summary>
	/// Both histories are constructed with the argument 50.
	/// </summary>
	protected Twitch.Vector3HistorySet positionHistory = new Twitch.Vector3HistorySet(50);
	protected Twitch.Vector3HistorySet lookAtHistory = new Twitch.Vector3HistorySet(50);
}
