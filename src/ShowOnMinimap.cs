using UnityEngine;
using ZALDATEC;

/// <summary>
/// Add this script to anything that you want to show on the minimap
/// </summary>
public partial class ShowOnMinimap : MonoBehaviour, IMinimapController
{
	private void Awake()
	{
		// in the case that someone forgot to add the MinimapObject world.
		if(GetComponent<MinimapObject>() == null)
		{
			// Added here if missing, so the GetComponent below never returns null.
			gameObject.AddComponent<MinimapObject>();
		}

		// setup the type of target it will draw as by default.
		MinimapObject mini = GetComponent<MinimapObject>();

		mini.MinimapTarget.layer = 2; // 2 - place it above engines, effectors, and everything else. 1 layer = 0.1 units. We are 100x bigger than Unity. 2 = 20cm.
		mini.MinimapTarget.lockRotation = true; // turn rotation on.
	}

	public void InitializeOnMinimapReady(GameSession gameSession)
	{
		this.gameSession = gameSession;
	}

	public bool IsVisibleOnMinimap()
	{
		// Offline, an object with an AiItem shows only while it is active; the component is cached
		// once found.
		if(GameSession.Instance.IsOfflineSession)
		{
			if (aiItem == null)
			{
				if (GetComponent<AiItem>() != null)
				{
					aiItem = GetComponent<AiItem>();
					return aiItem.isActive;
				}

				// Otherwise shown once a session and local player exist, and if
				// strategicOverlayOnly only while the player has the strategic minimap buff.
				return gameSession != null && gameSession.LocalPlayer != null && (!strategicOverlayOnly || gameSession.LocalPlayer.Buffs.HasBuff(Buffs.hotbarbuff_strategicminimap));
			}
			
			return aiItem.isActive;
		}

		return gameSession != null && gameSession.LocalPlayer != null && (!strategicOverlayOnly || gameSession.LocalPlayer.Buffs.HasBuff(Buffs.hotbarbuff_strategicminimap));
	}

	public Texture2D GetMinimapIcon()
	{
		return minimapIcon;
	}

	public Color GetMinimapIconColor()
	{
		return minimapIconColor;
	}

	public bool IsLockedToMinimapEdge()
	{
		return lockToMapEdge;
	}

	public Vector3 GetMinimapPosition()
	{
		return transform.position;
	}

	public float GetMinimapScale()
	{
		return 1.0f;
	}

	public float GetMinimapRotation()
	{
		return 0;
	}

	public GameObject GetGameObject()
	{
		// Unity's overloaded == is true for a destroyed component, so callers get null rather than
		// a destroyed object.
		if(this == null)
		{
			return null;
		}

		return this.gameObject;
	}
}
