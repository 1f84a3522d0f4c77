using System;
using UnityEngine;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.GameServer;

[AddComponentMenu("Valvafen/Server Objects/Imposters/Imposter")]
public partial class Imposter : MonoBehaviour, IMinimapController
{
    /// <summary>
    /// Set once from the create message and used as the imposter's identity for the whole of its
    /// life.
    /// </summary>
    public int ServerId { get; private set; }
    public bool IsVisible { get; private set; }
	public GameSession GameSession { get; private set; }
	public ImposterMovementTypes MovementType { get; private set; }
	
	// Protected //////////////////////////////////////////////////////////////
	
	// When an imposter gets removed, it doesn't actually go away right away.
	// There's a slight delay (can configure how many seconds it doesn't get 
	// destroyed for) so that weapon effects triggered by the server (e.g., particle trails) 
	// don't get cut off abruptly.
	protected bool isBeingDestroyed = false;
	/// <summary>
	/// Counts down in Update only while isBeingDestroyed is set; it is loaded from
	/// SecondsToLiveAfterRemoved on removal.
	/// </summary>
	protected float timeLeftToLive = 0.0f;
	
	// Public /////////////////////////////////////////////////////////////////
	
	public virtual void Awake()
	{
		// Add min/max dummy values
		positionHistory.Add(new Twitch.Math.Vector3(0.0f, 0.0f, 0.0f), 0);
		// The histories get a zero entry at time 0 before any server data arrives;
		// ProcessCreateImposter resets them and adds the real first sample.
		lookAtHistory.Add(new Twitch.Math.Vector3(0.0f, 0.0f, 0.0f), 0);

		// If we've set up a minimap icon for this imposter, add a Minimap Object component to it.
		if (minimapIcon != null)
		{
			if (GetComponent<MinimapObject>() == null)
			{
				gameObject.AddComponent<MinimapObject>();
			}
			// Runs whether or not the component was just added, so an existing MinimapObject is
			// also locked.
			GetComponent<MinimapObject>().MinimapTarget.lockRotation = true;	// latest minimaps implementation lock the rotation of imposter
		}
	}
	
	public virtual void Update()
	{
		// Nothing moves and the removal countdown does not run until ProcessCreateImposter has set
		// the session.
		if (GameSession == null)
		{
			return;
		}
		
		Twitch.Math.Vector3 simulatedPosition = default(Twitch.Math.Vector3);
		Twitch.Math.Vector3 simulatedLookAt = default(Twitch.Math.Vector3);
		Twitch.Math.Vector3 velocity;
		// Automatic and Deterministic share this path: position advances by velocity times frame
		// time, e.g. velocity (10,0,0) at 0.02 s per frame moves 0.2 units along X.
		if (MovementType == ImposterMovementTypes.Deterministic	||
			MovementType == ImposterMovementTypes.Automatic)
		{
			// Note that if we're using automatic movement type, we don't receive automatic updates 
			// while the player is off-screen, so we can't do full interpolation here (a position
			// history would quickly become empty).  To work around this, we implement very simple
			// movement using just a position and a velocity.  Where possible, use the
			// deterministic movement type to get better results.
			if (CustomProperties.ContainsKey(ParameterKey.Velocity))
			{
				velocity = (Twitch.Math.Vector3) CustomProperties[ParameterKey.Velocity];
				
				// Hack!  Not sure how to fix this: we simply update the position here.
				transform.position += velocity.ToUnityVector() * Time.deltaTime;
			}
		}
		else if (MovementType == ImposterMovementTypes.Timestamped)
		{	
			// This movement type is really only good at the moment for low-latency environments,
			// since it will look choppy at higher ping times.  Needs work.
			if (positionHistory.TryGetInterpolatedValue(GameSession.ClientSimulationTimeInMS, ref simulatedPosition) == true)
			{
				// If interpolation fails the transform keeps its last value rather than jumping.
				transform.position = simulatedPosition.ToUnityVector();
			}
			if (lookAtHistory.TryGetInterpolatedValue(GameSession.ClientSimulationTimeInMS, ref simulatedLookAt) == true)
			{
				// A zero look-at vector gives a degenerate LookRotation; the server is expected to
				// send a non-zero direction.
				transform.rotation = Quaternion.LookRotation(simulatedLookAt.ToUnityVector());
			}
		}
		
		if (isBeingDestroyed == true)
		{
			timeLeftToLive -= Time.deltaTime;
			// The countdown runs after movement, so a removed projectile keeps moving until the
			// moment it is destroyed.
			if (timeLeftToLive <= 0.0f)
			{
				timeLeftToLive = 0.0f;
				// Subclasses get this hook before the GameObject is destroyed, so they can detach
				// children that should outlive it.
				DestroyingImposter();
				Destroy(gameObject);
			}
		}
	}

	public virtual void DestroyingImposter()
	{
	}
	
	/// <summary>
	/// Reparents the imposter only when the attached ID changes; ID 0 means not attached.
	/// </summary>
	private void UpdateAttachment()
	{
		// Which object is the imposter attached to?
		int newAttachedObjectId = 0;
		if (MovementType == ImposterMovementTypes.AttachToObject)
		{
			// Only AttachToObject reads this property; every other movement type counts as
			// detached.
			newAttachedObjectId = (int) CustomProperties[ParameterKey.AttachedObjectID];
		}
		
		if (currentAttachedObjectId != newAttachedObjectId)
		{
			if (newAttachedObjectId == 0)
			{
				// Get the final transformation and save it off.
				Vector3 cachedPosition = transform.localPosition;
				Quaternion cachedRotation = transform.localRotation;
				
				// Move the imposter object back in to the Imposter Container once it's no longer attached to an object.
				transform.parent = GameSession.Instance.ImposterContainer.transform;
				
				// Reapply that final transformation so that we don't teleport.
				// (Assumes that the imposter was attached in model-space
				// to the last object when that object was destroyed - which 
				// in turn moved this imposter to the GameSession's Imposter Container object.
				transform.localPosition = cachedPosition;
				// Reapplying local values under the container only keeps the world pose if the old
				// parent had already been removed, as the comment above assumes.
				transform.localRotation = cachedRotation;
			}
			else
			{
				RemotePlayer foundPlayer;
				if (GameSession.RemotePlayers.TryGetValue(newAttachedObjectId, out foundPlayer) == true)
				{
					transform.parent = foundPlayer.transform;
				}
				else if (GameSession.LocalPlayer != null && GameSession.LocalPlayer.ServerId == newAttachedObjectId)
				{
					// The local player is not in RemotePlayers, so it is checked separately by
					// ServerId.
					transform.parent = GameSession.LocalPlayer.transform;	
				}
				else
				{
					Debug.LogError("Received an Imposter.AttachToObject for an unknown object ID: " + newAttachedObjectId);
				}
				
				// Figure out where to move this imposter relative to its new parent.
				Twitch.Math.Vector3 attachPos = (Twitch.Math.Vector3) CustomProperties[ParameterKey.AttachPosition];
				Twitch.Math.Vector3 attachRot = (Twitch.Math.Vector3) CustomProperties[ParameterKey.AttachDirection];
				transform.localPosition = attachPos.ToUnityVector();
				// The attach offset is applied even when no parent was found, in which case it is
				// relative to the current parent.
				transform.localRotation = Quaternion.LookRotation(attachRot.ToUnityVector());
			}
			
			// Recorded even for an unknown ID, so the same ID is not retried on later calls.
			currentAttachedObjectId = newAttachedObjectId;
		}
	}
	
	/// <summary>
	/// Order matters: the properties and movement type must be set before UpdateAttachment and
	/// OnImposterCreated read them, and activation comes last so subclasses set up while the object
	/// is still active.
	/// </summary>
	public void ProcessCreateImposter(GameSession gameSession, CreateImposter createData)
	{
        this.GameSession	= gameSession;
		ServerId			= createData.ImposterId;
		MovementType		= createData.MovementType;
		IsVisible			= createData.Visible;
		CustomProperties	= createData.Properties;

		transform.position = createData.Position.ToUnityVector();
		transform.rotation = Quaternion.LookRotation(createData.LookAt.ToUnityVector());

		// reset current history
		positionHistory.Reset(createData.Position);
		lookAtHistory.Reset(createData.LookAt);

		// initialize history with most recent position so code that polls for track locations doesn't crash
		positionHistory.Add(createData.Position, createData.Timestamp);
		lookAtHistory.Add(createData.LookAt, createData.Timestamp);

		// Attachment runs here, before the weapon model is built and before subclasses set up.
		UpdateAttachment();
		
		// Set up the rendering.
		switch (createData.Type)
		{
			case (ImposterTypes.WeaponPickup):
			{
				if(createData.Properties.ContainsKey(ParameterKey.WeaponId)==false)
				{
					Debug.LogError("WeaponPickup imposter registered with no weapon Id property!");
					break;
				}
				
				// Instantiate the correct weapon prefab to display, detach the scripting and unnecessary components from the prefab, and put it on the server layer.
				string weaponId = (string) createData.Properties[ParameterKey.WeaponId];
				GameObject weaponInstance;
				
				weaponInstance = WeaponLazyLoader.GetNewWeaponInstanceGO(weaponId);
				
				weaponInstance.transform.parent = transform;
				weaponInstance.transform.localScale = Vector3.one; // Force the weapon prefab to the right scale.
				
				CenterWeapon(weaponInstance); // centers the weapon on the dude
				
				WeaponScript weaponScript = weaponInstance.GetComponent(typeof(WeaponScript)) as WeaponScript;
				// Removes the weapon's gameplay script so the pickup model is display only.
				Destroy(weaponScript);
				
				int newLayer = LayerMask.NameToLayer("dynamic objects");
				GameObjectUtilities.SetLayerRecursively(weaponInstance, newLayer);

				WeaponFx weaponFx = weaponInstance.GetComponentInChildren<WeaponFx>(true);
				weaponFx.IsVisible = IsVisible;
				// The weapon is centered again whenever its mesh is rebuilt, since the bounds
				// change.
				weaponFx.OnMeshRebuilt += CenterWeapon;
				weaponFx.Init();
			}
			break;
		}

		// Let any children do setup such that it needs to wait for the final data
		OnImposterCreated(createData);

		if (IsVisible == true)
		{
			gameObject.SetActive(true);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Bounds are only valid on an active object, so the weapon is activated briefly and its
	/// previous state restored afterwards.
	/// </summary>
	private void CenterWeapon(GameObject weaponGO)
	{
		// Reset some properties first.
		var wasActive = weaponGO.activeSelf;
		NGUITools.SetActive(weaponGO, true);
		// Resets the imposter's own rotation so the world-space bounds match local axes.
		transform.rotation = Quaternion.identity;
		weaponGO.transform.position = Vector3.zero;
		weaponGO.transform.rotation = Quaternion.identity;
	
		// Position the weapon mesh's bounding box center at the player's position.
		SkinnedMeshRenderer smr = weaponGO.GetComponentInChildren<SkinnedMeshRenderer>(true);
		MeshRenderer mr = weaponGO.GetComponentInChildren<MeshRenderer>(true);
		Vector3 currentWeaponPosition = Vector3.zero;
	
		if (smr != null)
		{
			currentWeaponPosition = -smr.bounds.center;
		}
		else if (mr != null)
		{
			currentWeaponPosition = -mr.bounds.center;
		}
	
		// Offset the weapon to make up for the weapon model being somewhat 
		// off-center relative to the hand on the animated model.
		currentWeaponPosition.y += 0.8f;
		// Divides by the imposter's X scale so the world offset becomes a local one; e.g. a 0.5
		// offset at scale 2 becomes a local offset of 0.25.
		currentWeaponPosition *= 1.0f / transform.lossyScale.x;
		NGUITools.SetActive(weaponGO, wasActive);
		weaponGO.transform.localPosition = currentWeaponPosition;
	}

	public void ProcessUpdateImposterMovement(UpdateImposterMovement message)
	{
		// Out-of-order or repeated timestamps are dropped so the history only grows forward in
		// time.
		if (message.Timestamp > lastMovementUpdateTimestamp)
		{
			positionHistory.Add(message.Position, message.Timestamp);
			lookAtHistory.Add(message.LookAt, message.Timestamp);

			lastMovementUpdateTimestamp = message.Timestamp;
		}
	}
	
	public void ProcessUpdateImposterActions(UpdateImposterActions message)
	{
		foreach (Twitch.DataContracts.GameServer.ServerToImposter.ActionItem action in message.Actions)
		{
			// Process each action.
			switch (action.Code)
			{
				case (ServerToImposter.ActionCodes.ChangeMovementType):
					ServerToImposter.ChangeMovementType changeMovement = action as ServerToImposter.ChangeMovementType;
					MovementType = changeMovement.MovementType;
					// The attachment depends on the movement type, so it is refreshed on every
					// change.
					UpdateAttachment();
					break;		
					
				case (ServerToImposter.ActionCodes.ChangePosition):
					ServerToImposter.ChangePosition changePosition = action as ServerToImposter.ChangePosition;
					Vector3 newPosition = changePosition.Position.ToUnityVector();
					Vector3 newLookAt = changePosition.LookAt.ToUnityVector();
					
					// Grenades, etc. really want a valid quaternion angle in the set pos command.
					if ((newLookAt).sqrMagnitude < 0.1f)
					{
						newLookAt = transform.forward;
					}
					newLookAt.Normalize();
					
					switch (MovementType)
					{
						case(ImposterMovementTypes.Automatic):
						case(ImposterMovementTypes.Deterministic):
							transform.localPosition = newPosition;
							transform.localRotation = Quaternion.LookRotation(newLookAt);
							break;

						case(ImposterMovementTypes.Timestamped):
							transform.localPosition = newPosition;
							transform.localRotation = Quaternion.LookRotation(newLookAt);
							// The interpolation history is reset so it does not blend back toward
							// positions from before the jump.
							positionHistory.Reset(newPosition.ToTwitchVector());
							lookAtHistory.Reset(newLookAt.ToTwitchVector());
							break;
						
						case(ImposterMovementTypes.AttachToObject):
							// While attached, position comes from the parent, so server position
							// changes are ignored.
							break;
					}
					break;
					
				case (ServerToImposter.ActionCodes.ChangeVisibility):
					ServerToImposter.ChangeVisibility changeVisibility = action as ServerToImposter.ChangeVisibility;
					IsVisible = changeVisibility.Visible;
					WeaponFx [] fx = base.gameObject.GetComponentsInChildren<WeaponFx>(true);
					if ( fx.Length > 0 )
					{
						// Only the first WeaponFx found is updated.
						fx[0].IsVisible = IsVisible;
					}
					base.gameObject.SetActiveRecursively(IsVisible);
					break;
					
				case (ServerToImposter.ActionCodes.ChangeProperty):
					ServerToImposter.ChangeProperty changeProperty = action as ServerToImposter.ChangeProperty;
					
					object oldValue = null;
					// The old value stays null when the key was not present before.
					CustomProperties.TryGetValue(changeProperty.Key, out oldValue);
					CustomProperties[changeProperty.Key] = changeProperty.Value;
					
					OnImposterUpdateProperty(changeProperty.Key, oldValue, changeProperty.Value);
					break;
			}
			// Subclasses see every action, including ones handled above.
			OnImposterUpdateAction(action);
		}
	}
	
	public void ProcessRemoveImposter(RemoveImposter removeData)
	{
		isBeingDestroyed = true;
		// An active object is not destroyed here; Update destroys it once this delay has run out.
		timeLeftToLive = SecondsToLiveAfterRemoved;
		OnImposterRemove(removeData);
		// An inactive object gets no Update, so it is destroyed here instead of after the delay.
		if (gameObject.activeInHierarchy == false)
		{
			DestroyingImposter();
			Destroy(gameObject);
		}
	}

	// Protected //////////////////////////////////////////////////////////////

	protected virtual void OnImposterCreated(CreateImposter createData)
	{	
	}
	
	protected virtual void OnImposterRemove(RemoveImposter removeImposter)
	{
	}

	protected virtual void OnImposterUpdateProperty(ParameterKey key, object oldValue, object newValue)
	{
	}

	protected virtual void OnImposterUpdateAction(ServerToImposter.ActionItem action)
	{
	}
	
	// Public static //////////////////////////////////////////////////////////

	public static Imposter  CreateImposter(GameSession gameSession, CreateImposter createData)
	{
		string prefabName;
		switch (createData.Type)
		{
			case (ImposterTypes.Custom):
				// Custom imposters can refer to any prefab.
				prefabName = (string) createData.Properties[ParameterKey.PrefabName];
				break;
			
			case (ImposterTypes.Flag):
				prefabName = "Prefabs/Server Objects/Imposters/Objectives/Flag";
				break;

			case (ImposterTypes.WeaponPickup):
				prefabName = "Prefabs/Server Objects/Imposters/Pickups/Weapon Pickup";
				break;
				
			case (ImposterTypes.AmmoRegen):
				prefabName = "Prefabs/Server Objects/Imposters/AmmoRegen";
				break;

			case (ImposterTypes.Projectile):
				// Projectiles can choose a different prefab based on their projectile type.
				string projectileType = (string)createData.Properties[ParameterKey.ProjectileType];
				prefabName = "Prefabs/Server Objects/Imposters/Projectiles/" + projectileType;
				break;

			default:
			{
				Debug.LogError("CreateImposter received with unknown type: " + createData.Type);
				// A null return means the imposter was not created; callers must handle that.
				return null;
			}
		}
	
		UnityEngine.Object prefab = ResourceBundle.Load(prefabName);
	
		if (prefab == null)
		{
			Debug.LogError("Could not create imposter from prefab: " + prefabName);
			return null;
		}
	
		GameObject gameObject = (GameObject) Instantiate(prefab, createData.Position.ToUnityVector(), Quaternion.LookRotation(createData.LookAt.ToUnityVector()));
		// Takes the first Imposter-derived component, so the prefab should have only one.
		Imposter imposter = gameObject.GetComponent<Imposter>(); // Returns the first script component on the gameObject
		imposter.gameObject.transform.parent = GameSession.Instance.ImposterContainer.transform;
		// Parented to the container before setup so that detaching later restores this parent.
		imposter.ProcessCreateImposter(gameSession, createData);

		return (imposter);
	}

	#region IMinimapController implementation
	
	public virtual bool IsVisibleOnMinimap()
	{
		if (GameSession == null || GameSession.LocalPlayer == null)
		{
			return false;
		}
		
		if (gameObject.activeSelf == true &&
			IsVisible == true )
		{
			// Strategic-overlay icons show only while the local player has that buff.
			if(strategicOverlayOnly )
			{
				return GameSession.LocalPlayer.Buffs.HasBuff((short)BuffType.StrategicOverlay);
			}
			return true;
		}
		return false;
	}
	
	public virtual Texture2D GetMinimapIcon() { return minimapIcon; }
	public virtual Color GetMinimapIconColor() { return minimapIconColor; }
	public virtual bool IsLockedToMinimapEdge() { return lockToMapEdge; }
	
	public Vector3 GetMinimapPosition() 
	{
		// Take the raw X/Y coordinates and use the minimap manager to translate it correctly to a minimap position.
		Vector3 mapPosition = Vector3.zero;

		float pixelsPerMeter = MinimapManager.Instance.PixelsPerMeter;
		
		// The icon offset is in minimap pixels; e.g. 20 px at 10 px per meter moves the icon 2 m.
		// Offset Y maps to world Z.
		mapPosition.x = minimapIconOffset.x / pixelsPerMeter;
		mapPosition.z = minimapIconOffset.y / pixelsPerMeter;
		return transform.position + mapPosition;
	}
	
	public float GetMinimapRotation() 
	{
		return 0f;
	}
	
	public float GetMinimapScale() { return 1f; }
	
	/// <summary>
	/// Unity's overloaded == makes this null after the object is destroyed, even while a reference
	/// remains.
	/// </summary>
	public GameObject GetGameObject() { return (this == null) ? null : gameObject; }
	
	#endregion IMinimapController implementation
}
