/*
 * Exposes a visibility flag that, only when it changes, toggles this component and its game object
 * and then calls OnVisibilityChanged.
 */
using UnityEngine;

public partial class UI_BaseObject : MonoBehaviour 
{
	public bool IsVisible
	{
		get
		{
			return isVisible;
		}
		set
		{
			if ( isVisible == value )
			{
				return;
			}
			
			isVisible = value;
			enabled = isVisible;
			
			NGUITools.SetActive( gameObject, isVisible );
			OnVisibilityChanged( isVisible );
		}
	}
	
	protected virtual void OnVisibilityChanged( bool value ) {}
	
}
