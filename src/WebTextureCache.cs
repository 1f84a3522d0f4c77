#pragma warning disable 162
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

/// <summary>
/// Holds the loaded asset for one path, with one entry per TextureFormat, each counting its live
/// WebTexture handles.
/// </summary>
public class WebTextureCache
{
	private const float WAIT_BEFORE_DELETE_SECONDS = 60.0F; // Wait before purging unused asset
	/// <summary>
	/// Caps how many formats are unloaded in one Update or flush, which is also the size of the
	/// scratch array.
	/// </summary>
	private const int NUM_TEXTURES_TO_REMOVE = 4;
    // We may create multiple expanded textures using different formats
    private class TextureAndCount
    {
        public Texture2D ExpandedTexture;
        public int Count;
        public float Seconds;
    }
    
    private Dictionary<TextureFormat, TextureAndCount> formatToTextureCount; // Multiple images based on how and where they are used
	private TextureFormat[] texturesToRemoveOnUpdate = new TextureFormat[NUM_TEXTURES_TO_REMOVE];
	ResourceRequest www;
	/// <summary>
	/// Estimates 4 bytes per pixel, e.g. 256x256 gives 262144 bytes.
	/// </summary>
	int textureSizeBytes = -1;	// lazy calculated once the first texture is loaded in.

    static Texture2D DefaultTexture;

	public WebTextureCache(string relativePath, ResourceRequest completedWWW)	// Create a new cache, probably because we just got a resource of the real www 
    {
        formatToTextureCount = new Dictionary<TextureFormat, TextureAndCount>();
		this.RelativePath = relativePath;
		
		this.www = completedWWW;

        if (DefaultTexture == null)
        {
            DefaultTexture = (Texture2D)ResourceBundle.Load("Textures/Unknown Icon");
        }
	}

    public static Texture2D DefaultFallbackTexture
    {
        get { return DefaultTexture; }
    }


	public string RelativePath{get; private set;}

    /// <summary>
    /// Every call adds one use; the caller must Destroy the returned WebTexture to give it back.
    /// </summary>
    public WebTexture GetWebTexture(TextureFormat textureFormat)
    {
        TextureAndCount textureAndCount = null; 
        if (!formatToTextureCount.TryGetValue(textureFormat, out textureAndCount))
        {
            Texture2D newTexture = null;
            if (www == null)
            {
                // Use default texture, probably do to editor/web problem where cache was empty
                newTexture = DefaultTexture;
                newTexture.name = "Default texture";
            }
            else
            {
                // This texture is replaced at once by the loaded asset below, so the format passed
                // in does not change the pixels.
                newTexture = new Texture2D(0, 0, textureFormat, false);
                newTexture.name = this.RelativePath;

                newTexture = www.asset as Texture2D;
                if (newTexture == null)
                {
                    Debug.LogError("Expected texture was null (" + RelativePath + ") using default white");
                    // The shared default texture is renamed here, which affects every cache that
                    // uses it.
                    newTexture = DefaultTexture;
                    newTexture.name = "Default texture";
                }
            }

            if (textureSizeBytes == -1)
            {
                textureSizeBytes = newTexture.width * newTexture.height * 4;
            }

            textureAndCount = new TextureAndCount();
            textureAndCount.ExpandedTexture = newTexture;
            textureAndCount.Count = 0; // Will be increased below
            formatToTextureCount.Add(textureFormat, textureAndCount);
        }

        textureAndCount.Count++;
        return new WebTexture(this, textureFormat, textureAndCount.ExpandedTexture, this.RelativePath);
    }

    public void RemoveTextureUsage(TextureFormat textureFormat)
    {
        TextureAndCount textureAndCount = null;
        if (!formatToTextureCount.TryGetValue(textureFormat, out textureAndCount))
        {
            return;
        }

        // The count is not clamped, so extra releases can drive it below zero; the checks use <=
        // 0.
        textureAndCount.Count--;

        // If this is 0 then start the timer to remove the texture from GPU memory
        if (textureAndCount.Count <= 0)
        {
            // Restarts the unload delay each time the last user lets go.
            textureAndCount.Seconds = 0.0F;
        }
    }

    public void Update()
    {
        // Determine if we need to remove any textures
        int countTexturesToRemove = 0;
        foreach (var pair in formatToTextureCount)
        {
            var textureAndCount = pair.Value;
            if (textureAndCount.Count > 0)
            {
                continue;
            }

            // Unused entries age by frame time and are unloaded once they reach 60 s, at most four
            // per call; the rest wait for a later Update.
            if ((textureAndCount.Seconds >= WAIT_BEFORE_DELETE_SECONDS) && (countTexturesToRemove < NUM_TEXTURES_TO_REMOVE))
            {
                // Keys are gathered first and removed after the loop, because removing from the
                // dictionary while iterating it would throw.
                texturesToRemoveOnUpdate[countTexturesToRemove] = pair.Key;
                countTexturesToRemove++;
            }
            else
            {
                textureAndCount.Seconds += Time.deltaTime;
            }
        }

        // Remove any textures that were seend as being unused
        for (int i = 0; i < countTexturesToRemove; i++)
        {
            var textureFormat = texturesToRemoveOnUpdate[i];
            RemoveTextureAndCount(textureFormat);
        }
    }

	// delete unused webtexture objects (created by GetWebTexture) that are unused, in frame if possible 
	public void FlushUnsedTextures()
	{
		int countTexturesToRemove = 0;
		foreach (var pair in formatToTextureCount)
		{
			var textureAndCount = pair.Value;
			if (textureAndCount.Count > 0)
			{
				continue;
			}
			
			// Unloads unused formats at once without the delay, still at most four per call.
			if (countTexturesToRemove < NUM_TEXTURES_TO_REMOVE)
			{
				texturesToRemoveOnUpdate[countTexturesToRemove] = pair.Key;
				countTexturesToRemove++;
			} else break;
		}
		
		// Remove any textures that were seend as being unused
		for (int i = 0; i < countTexturesToRemove; i++)
		{
			var textureFormat = texturesToRemoveOnUpdate[i];
			RemoveTextureAndCount(textureFormat);
		}
	}

    // Calid for debug, will slow app baddly
    public int UsageCount
    {
        get
        {
            // Sums every entry on each call, so a large cache makes this slow.
            return formatToTextureCount.Sum(o => o.Value.Count);
        }
    }

    private void RemoveTextureAndCount(TextureFormat textureFormat)
    {
        TextureAndCount textureAndCount = formatToTextureCount[textureFormat];
		Resources.UnloadAsset(textureAndCount.ExpandedTexture);
		textureAndCount.ExpandedTexture = null;

        formatToTextureCount.Remove(textureFormat);
    }

	// destroy, remove all texture references
	public void Destroy()
	{
		foreach (TextureAndCount pair in formatToTextureCount.Values)
		{
			Resources.UnloadAsset(pair.ExpandedTexture);
		}
		formatToTextureCount.Clear();
		
		if (www != null) 
		{
			Resources.UnloadAsset(www.asset);
			www = null;
		}
	}

    // For debug
    public void PrintExistingWebTextures()
    {
        foreach (TextureFormat key in formatToTextureCount.Keys)
        {
            Debug.Log("Path: " + this.RelativePath + " Format: " + key);
        }
    }

	// used for non destructive memory profiling
	public int CalculateGPUSizeBytes()
	{
		if (textureSizeBytes == -1)
		{
			return 0;
		}

		// gpu size will be the size of 1 non path texture size times how many patch versions we have
		return textureSizeBytes * formatToTextureCount.Count;
	}
}
