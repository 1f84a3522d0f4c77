/*
 * Waits until global game data exists, then loads each configured dome ad image from Resources and
 * cycles them on this object's material every duration seconds. Each swap can also rescale the
 * object to match the texture's aspect ratio.
 */
using System.Collections;
using System.Collections.Generic;
using Twitch;
using UnityEngine;

public partial class CycleImagesFromURL : MonoBehaviour
{
	private IEnumerator Start()
	{
		while (GlobalGameData.Data == null)
		{
			yield return new WaitForFixedUpdate();
		}
		textures = new List<Texture2D>();
		foreach (string imagePath in GlobalGameData.Data.GameSettings.DomeAdImages)
		{
			// Leading newlines are trimmed and everything from the first dot on is cut, because
			// Resources.Load takes a path without extension; e.g. "Ads/dome1.png" becomes
			// "Ads/dome1".
			string arr = imagePath.TrimStart('\n');
			int extensionIndex = arr.IndexOf(".");
			string finalUrl = extensionIndex >= 0 ? arr.Substring(0, extensionIndex) : arr;

			Texture2D req = Resources.Load(finalUrl) as Texture2D;
			yield return req;

			if (req == null)
			{
				Debug.LogError("Failed to download cycle image: " + req);
				// A missing image stops loading the rest, but textures already loaded still cycle.
				break;
			}
			else
			{
				textures.Add(req);
			}
		}
	}

	private void Update()
	{
		if (textures == null) return;
		// Ensures currentIndex points at a texture that exists while Start may still be adding
		// more.
		bool timeToSwap = textures.Count >= currentIndex + 1;
		if (Time.time >= timeOfNextShow && timeToSwap)
		{
			Texture2D texture = textures[currentIndex];
			GetComponent<Renderer>().material.SetTexture(textureToUse, texture);
			timeOfNextShow = Time.time + duration;
			if (resizeType != AdResizeType.None)
			{
				float ratio;
				if (resizeType == AdResizeType.Width)
				{
					ratio = (float)texture.width / (float)texture.height;
					// Width mode sets x to z times width over height; e.g. a 1024x512 texture with
					// z scale 2 gives x = 4.
					transform.localScale = new Vector3(transform.localScale.z * ratio, transform.localScale.y, transform.localScale.z);
				}
				else
				{
					ratio = (float)texture.height / (float)texture.width;
					transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.x * ratio);
				}
			}

			// After the last texture the index wraps back to 0.
			currentIndex++;
			if (currentIndex == textures.Count)
			{
				currentIndex = 0;
			}
		}
	}
}
