/*
 * Wraps one crosshair instance created from a weapon's prefab and forwards visibility, hover,
 * reset and actions to it. The crosshair object is made only once, by the first
 * InitializeCrosshair call that has a prefab; later weapons re-initialize the same Crosshair
 * component. Until then each forwarding member does nothing or returns 0. IsVisible caches its
 * value so that ShowCrosshair can apply it once the crosshair exists.
 */
using UnityEngine;

public partial class WeaponReticle : MonoBehaviour
{
	//the actual crosshair being used
	private Crosshair crosshair;
	
	//the gameobject that the crosshair script is attached to
	private GameObject crosshairGO;

	public float CurrentSpread
	{
		get
		{
			if (crosshair == null)
			{
				return 0.0f;
			}
			float currentSpreadAmount = crosshair.SpreadAmount;
			return currentSpreadAmount;
		}
	}

	public float BloomScale
	{
		get
		{
			if (crosshair == null)
			{
				return 0.0f;
			}
			return crosshair.PixelToBloomRatio;
		}
	}

	public bool IsHovering
	{
		set
		{
			if (crosshair != null)
			{
				crosshair.IsHovering = value;
			}
		}
	}

	private bool isVisible;
	public bool IsVisible
	{
		get
		{
			return isVisible;
		}
		set
		{
			// Repeated writes are skipped; the value is cached even when there is no crosshair
			// yet.
			if (isVisible == value)
			{
				return;
			}
			isVisible = value;
			if (crosshair != null)
			{
				crosshair.IsVisible = value;
			}
		}
	}
	
	public void Reset()
	{
		if (crosshair != null)
		{
			crosshair.Reset();
		}
	}
	
	public void InitializeCrosshair(WeaponScript weaponScript)
	{
		// A missing weapon or prefab leaves currentWeapon and any existing crosshair unchanged.
		if (weaponScript == null || weaponScript.CrosshairPrefab == null)
		{
			return;
		}
		currentWeapon = weaponScript;
		// Only the first prefab is instantiated; later weapons reuse this object and only call
		// Initialize again.
		if (crosshairGO == null)
		{
			GameObject reticleGO = (GameObject)Instantiate(weaponScript.CrosshairPrefab);
			this.crosshairGO = reticleGO;
			crosshairGO.name = "Crosshair:" + weaponScript.Id;
			crosshairGO.transform.localPosition = new Vector3(0.5f, 0.5f, 2.0f);
			crosshair = crosshairGO.GetComponent<Crosshair>();
		}
		crosshair.Initialize(weaponScript);
	}
	
	//sends a CrosshairAction to the current crosshair
	public void PerformAction(CrosshairAction action)
	{
		if (crosshair != null)
		{
			crosshair.PerformAction(action);
		}
	}
	
	//makes the crosshair visible and initializes it, if it does not already exist
	public void ShowCrosshair(WeaponScript weaponScript)
	{
		IsVisible = true;
		if (crosshairGO == null)
		{
			InitializeCrosshair(weaponScript);
			// The IsVisible assignment above ran before any crosshair existed, so the cached value
			// is pushed here.
			if (crosshair != null)
			{
				crosshair.IsVisible = isVisible;
			}
		}
	}
	
	/// <summary>
	/// The crosshair object is separate from this component, so it is destroyed explicitly.
	/// </summary>
	public void OnDestroy()
	{
		Destroy(crosshairGO);
	}
}
