/*
 * Shows a white flash that fades out over fadeTime. Setting IsVisible to true restarts the
 * countdown at full opacity. Update lowers the alpha by the fraction of time left and hides the
 * object when the time runs out.
 */
using UnityEngine;
using Twitch;
public partial class UI_CameraFlash : MonoBehaviour
{
	public bool IsVisible
	{
		get
		{
			return isVisible;
		}
		set
		{
			isVisible = value;
			gameObject.SetActiveRecursively( isVisible );
			background.color = new Color( 1f, 1f, 1f, 1f );
			if ( IsVisible )
			{
				secondsToDisplay = fadeTime;
			}
		}
	}
	
	public void Awake()
	{
		background = transform.GetComponent<GUITexture>();
		IsVisible = false;
	}
	
	public void Update()
	{
		if ( secondsToDisplay > 0f )
		{
			float fadeAmt = secondsToDisplay / fadeTime;
			if (background.enabled)
				background.color = new Color( 1f, 1f, 1f, fadeAmt );
			
			secondsToDisplay -= Time.fixedDeltaTime;
			if ( secondsToDisplay <= 0 )
			{
				IsVisible = false;
				secondsToDisplay = -1;
			}
		}
	}
}
