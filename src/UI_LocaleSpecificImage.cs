/*
 * Replaces a UITexture or GUITexture image with a locale-specific one, downloaded through
 * WebTextureManager once the locale is known. In the editor Awake fills ImageName from the current
 * texture's name plus .png. Update works once and then disables itself, and the download callback
 * installs the image and keeps the downloaded texture until it is replaced or the component is
 * destroyed.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[ExecuteInEditMode(),UnityEngine.AddComponentMenu("Valvafen/UI/Locale Specific Image")]
public partial class UI_LocaleSpecificImage : MonoBehaviour {
	void Awake() {
		if(string.IsNullOrEmpty(ImageName)) {
			if(!Application.isPlaying) {
				var tex = GetComponent<UITexture>();
				if(tex != null && tex.mainTexture != null) {
					ImageName = tex.mainTexture.name + ".png";
				}
				else if(GetComponent<UnityEngine.GUITexture>() != null && GetComponent<UnityEngine.GUITexture>().texture != null) {
					ImageName = GetComponent<UnityEngine.GUITexture>().texture.name + ".png";
				}
			}

			// If we couldn't get the name from the texture, then disable the script
			if(string.IsNullOrEmpty(ImageName)) {			
				enabled = false;
			}
		}
	}

	void Update() {
		if(Application.isPlaying && !string.IsNullOrEmpty(LocDataManager.Locale)) {
			
			// only need to need to run this once, disable so we remove the overhead
			enabled = false;

			// English with an image already set keeps the built-in image and skips the download.
			if(LocDataManager.Locale == "en" && hasImage()) {
				return;
			}

			WebTextureManager.GetLocaleSpecificWebTexture(ImageName, ImageFormat,null, HandleImageDownloaded);

		}
	}


	WebTexture currentWebTexture;
	void OnDestroy() {
		if(currentWebTexture != null) {
			currentWebTexture.Destroy();
			currentWebTexture = null;
		}
	}

	void HandleImageDownloaded(WebTexture webTexture) {
		// this == null uses Unity's destroyed-object check: if the component is gone before the
		// download finishes, the texture is released instead of kept.
		if(this == null || webTexture == null) {
			if(webTexture != null) {
				webTexture.Destroy();
			}
			return;
		}

		// The previously downloaded texture is released before the new one is taken, so only one
		// is held.
		if(currentWebTexture != null) {
			currentWebTexture.Destroy();
			currentWebTexture = null;
		}

		currentWebTexture = webTexture;

		var tex = GetComponent<UITexture>();
		if(tex != null) tex.mainTexture = webTexture.Image;
		else if(GetComponent<UnityEngine.GUITexture>() != null) {
			GetComponent<UnityEngine.GUITexture>().texture = webTexture.Image;
		}
	}

	bool hasImage() {
		var result = false;
		var tex = GetComponent<UITexture>();
		if(tex != null) result = tex.mainTexture != null;
		else if(GetComponent<UnityEngine.GUITexture>() != null) {
			result = GetComponent<UnityEngine.GUITexture>().texture != null;
		}

		return result;
	}

	public void setImageName(string imageName) {
		ImageName = imageName;
		// Re-enabling lets Update request the image for the new name on its next frame.
		enabled = true;
	}

}
