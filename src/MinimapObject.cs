/*
 * Feeds a sibling IMinimapController into MinimapManager. Each Update copies the controller's
 * icon, colour, visibility, edge lock, position, rotation and scale onto MinimapTarget, and the
 * target is registered once, on the first Update. OnDestroy removes the target, and
 * isAddedToMinimap keeps registration and removal from repeating.
 */
using UnityEngine;

public partial class MinimapObject : MonoBehaviour
{
	public MinimapManager.MinimapTarget MinimapTarget { get; private set; }

	protected virtual void Awake ()
	{
		MinimapTarget.id = "Target";
		// Without a controller, the field stays null and UpdateMinimapTarget always returns early.
		minimapController = GetComponent<IMinimapController>();
		if(minimapController == null)
		{
			Debug.LogError("A MinimapObject needs to be alongside a component that implements IMinimapController.");
			return;
		}
	}

	protected virtual void OnEnable()
	{
	}

	protected virtual void OnDisable()
	{
		// Pushes the controller's latest values once when the component is disabled.
		UpdateMinimapTarget();
	}

	protected virtual void OnDestroy()
	{
		if(isAddedToMinimap)
		{
			MinimapManager.Instance.RemoveTarget(MinimapTarget);
			isAddedToMinimap = false;
		}
	}

	protected virtual void Update()
	{
		UpdateMinimapTarget();
		if(!isAddedToMinimap)
		{
			MinimapManager.Instance.AddTarget(MinimapTarget);
			isAddedToMinimap = true;
		}
	}

	private void UpdateMinimapTarget()
	{
		// On the first Update this returns early because the manager has not yet created the
		// target's object, so values start flowing the frame after registration.
		if(MinimapTarget == null || MinimapTarget.gameObject == null || minimapController == null || minimapController.GetGameObject() == null || GameSession.Instance == null)
			return;

		Texture2D icon = MinimapTarget.Icon;
		MinimapTarget.Icon = minimapController.GetMinimapIcon();

		// update the target's size if the icons size changed
		if(MinimapTarget.Icon != icon && isAddedToMinimap)
		{
			MinimapManager.Instance.UpdateTargetSize( MinimapTarget );
		}

		MinimapTarget.IconColor = minimapController.GetMinimapIconColor();
		MinimapTarget.visible = minimapController.IsVisibleOnMinimap();
		MinimapTarget.lockToMapEdge = minimapController.IsLockedToMinimapEdge();
		MinimapTarget.position = minimapController.GetMinimapPosition();
		MinimapTarget.rotation = minimapController.GetMinimapRotation();
		MinimapTarget.scale = minimapController.GetMinimapScale();
	}
}
