/*
 * Loads a WeaponPreview under this object and shows its render in a subscribed UITexture.
 * Initialize must run before any other call.
 */
using UnityEngine;

public partial class WeaponPreviewNavigable : Navigable
{
	public void Initialize()
	{
		GameObject WeaponPreviewPrefab = (GameObject)GameObject.Instantiate(ResourceBundle.Load("Prefabs/UI/WeaponPreview"));
		WeaponPreviewPrefab.transform.parent = this.transform;
		WeaponPreview = WeaponPreviewPrefab.GetComponent<WeaponPreview>();
	}

	public void AttachPreviewTexture(UITexture sub)
	{
		// Passing null disables the preview and unhooks the press handler from the old subscriber.
		WeaponPreview.SetEnabled(sub != null);
		if (sub == null)
		{
			if (subscriber != null && subscriber.GetComponent<Collider>() != null)
				UIEventListener.Get(subscriber.gameObject).onPress -= WeaponPreview.MousePress;
			subscriber = null;
			return;
		}

		// The handler is added only for a new subscriber that has a collider, so reattaching the
		// same texture does not add it twice.
		if (sub.GetComponent<Collider>() != null && subscriber != sub)
			UIEventListener.Get(sub.gameObject).onPress += WeaponPreview.MousePress;

		subscriber = sub;

		UIStretch stretchComp = subscriber.GetComponent<UIStretch>();
		if (stretchComp != null)
			stretchComp.ManualUpdate();
	
		subscriber.mainTexture = outputTexture;

		// Runs the size check right away so the texture exists before the next frame.
		Update();
	}

	private void Update() 
	{
		if (this.subscriber != null)
		{
			if (this.subscriber.transform.localScale != lastScale)
			{
				lastScale = this.subscriber.transform.localScale;

				// if we were resized lets release our old render texture and resize for a larger output render if necessary
				if (this.outputTexture != null)
					Destroy(this.outputTexture);

				// Turns the subscriber's UI scale into pixels. On a 1920x1080 screen with
				// manualHeight 1080, x = scale.x / (1080 * 1.778) * 1920, which equals scale.x.
				float rez = ((float)Screen.width / (float)Screen.height);
				float x = (lastScale.x / (UIRoot.Instance.manualHeight * rez)) * Screen.width;
				float y = ((lastScale.y / UIRoot.Instance.manualHeight) * Screen.height);

				// Recreated only when the scale changes; the old texture was destroyed just
				// before.
				this.outputTexture = new RenderTexture((int)x, (int)y, 16);
				this.WeaponPreview.SetRenderTexture(this.outputTexture);
				this.subscriber.mainTexture = this.outputTexture;
			}
		}
	}
}
