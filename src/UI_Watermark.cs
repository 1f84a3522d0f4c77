/*
 * A watermark that starts hidden; IsVisible activates or deactivates the whole object, children
 * included.
 */
using Twitch;
using UnityEngine;

public partial class UI_Watermark : MonoBehaviour
{
	public bool IsVisible
	{
		set
		{
			isVisible = value;
			gameObject.SetActiveRecursively(isVisible);
		}
		get { return isVisible; }
	}
	
	public void Awake()
	{
		background = transform.GetComponent<GUITexture>();
		IsVisible = false;
	}
}
