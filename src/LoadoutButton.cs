/*
 * A loadout navigation button that shows hover and disabled overlays and a "new" marker while the
 * new-item manager reports unviewed items in its category. The category listener added in Start is
 * removed when everything has been viewed or when the object is destroyed, and
 * registeredViewCallback records whether that removal is still due.
 */
using UnityEngine;

public partial class LoadoutButton : UIButton 
{
	private void Start()
	{
		NGUITools.AddWidgetCollider(gameObject);

		NGUITools.SetActive(HoverObject.gameObject, false);
		NGUITools.SetActive(DisabledObject.gameObject, !isEnabled);

		if (NewObject != null)
		{
			bool Exist = SingletonBehaviour<NewItemNotificationManager>.Instance.ExistUnviewedInCategory(Type);

			if (Exist)
			{
				SingletonBehaviour<NewItemNotificationManager>.Instance.AddListenerForCategory(Type, OnAllViewed);
				registeredViewCallback = true;
			}

			NGUITools.SetActive(NewObject, Exist);
		}
	}
	
	private void OnDestroy()
	{
		if (registeredViewCallback)
		{
			SingletonBehaviour<NewItemNotificationManager>.Instance.RemoveListenerForCategory(Type, OnAllViewed);
		}
	}

	private void OnAllViewed()
	{
		SingletonBehaviour<NewItemNotificationManager>.Instance.RemoveListenerForCategory(Type, OnAllViewed);
		registeredViewCallback = false;
		NGUITools.SetActive(NewObject, false);
	}
	
	public override void OnHover(bool isOver)
	{	
		// The hover overlay only appears while the button is enabled.
		NGUITools.SetActive(HoverObject.gameObject, isOver && isEnabled);
	}
	
	public override void OnPress(bool isPressed)
	{
		// Presses on a disabled button are ignored.
		if (isEnabled)
		{
			base.OnPress(isPressed);	
		}
	}
	
	public override void UpdateColor(bool shouldBeEnabled, bool immediate)
	{	
		// Replaces the base tint update; it only toggles the disabled overlay, and keeps it hidden
		// while the object itself is inactive.
		NGUITools.SetActive(DisabledObject, !shouldBeEnabled && gameObject.activeSelf);
	}
}
