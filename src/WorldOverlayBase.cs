/*
 * Serves as the shared base for world-anchored UI overlays. Subclasses turn world points into
 * screen points with GetAdjustedScreenPoint, then may clamp them into a circle around the screen
 * center with ConstrainToCenter, which also aims or hides a direction arrow. Screen points are
 * scaled by a factor chosen from the saved SSAA setting each time the overlay is enabled.
 */
using UnityEngine;
using MadGoat_SSAA;

public partial class WorldOverlayBase : MonoBehaviour
{
	protected virtual void Awake()
	{
		localTransform = GetComponent<RectTransform>();
		halfRes = new Vector2((float)Screen.width, (float)Screen.height) * 0.5f;
	}

	private void OnEnable()
	{
		switch (GameOptionsManager.SetSSAAQualityLevel(ClientPrefs.GetInt("GameSettings.SSAALevel", 0)))
		{
		case SSAAMode.SSAA_X2:
			ssaaMod = 0.6666667f;
			break;
		case SSAAMode.SSAA_X4:
			ssaaMod = 0.5f;
			break;
		default:
			ssaaMod = 1f;
			break;
		}
	}

	public virtual void UpdatePositionAndVisibility(Camera mainCamera, RectTransform bounds)
	{
	}

	public virtual void UpdateColors()
	{
	}

	protected Vector2 GetAdjustedScreenPoint(Camera mainCamera, Vector3 worldPos, out bool onScreen)
	{
		Vector3 vector = mainCamera.WorldToScreenPoint(worldPos + ((funcWorldYOffset == null) ? Vector3.zero : (Vector3.up * funcWorldYOffset.Invoke())));
		if (vector.z < 0f)
		{
			onScreen = false;
			// Behind the camera the projection mirrors, so the point is negated and pushed outward
			// to land on the opposite side, away from the center.
			vector *= -2f;
		}
		else
		{
			onScreen = true;
		}
		vector *= ssaaMod;
		return vector;
	}

	protected void ConstrainToCenter(RectTransform bounds, Camera mainCamera, ref Vector3 screenPoint)
	{
		// The radius is half the bounds height scaled by pixel height over 2160. For example,
		// height 1000 at 1080 px with factor 1 gives 250.
		float num = bounds.rect.height * ((float)mainCamera.pixelHeight * ssaaMod / 2160f) / 2f;
		screenPoint -= (Vector3)halfRes;
		if (screenPoint.sqrMagnitude > num * num)
		{
			screenPoint = Vector3.ClampMagnitude(screenPoint, num);
			SetDirectionArrow(funcShouldShowDirection == null || funcShouldShowDirection.Invoke(), Mathf.Atan2(screenPoint.y, screenPoint.x));
		}
		else
		{
			SetDirectionArrow(false, 0f);
		}
		screenPoint += (Vector3)halfRes;
	}

	protected void SetDirectionArrow(bool state, float angle = 0f)
	{
		if (state)
		{
			directionArrowRoot.localRotation = Quaternion.AngleAxis(angle * 57.29578f, Vector3.forward);
		}
		if (state == directionArrowRoot.gameObject.activeSelf)
		{
			return;
		}
		directionArrowRoot.gameObject.SetActive(state);
	}
}
