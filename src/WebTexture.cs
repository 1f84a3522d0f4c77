/*
 * Wraps one use of a cached texture in a given format. Creating an instance registers it in a
 * static list. Destroy unregisters it and tells its WebTextureCache to drop one usage of that
 * format, which starts the cache's unload timer once the count reaches zero.
 */
#pragma warning disable 162
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class WebTexture
{
    WebTextureCache webTextureCache;

    public WebTexture(WebTextureCache cache, TextureFormat format, Texture2D image, string url)
    {
        webTextureCache = cache;
        this.IsDestroyed = false;
        this.Format = format;
        this.Image = image;
        this.URL = url;

        // Each instance stays in this static list until Destroy is called on it.
        remainingWebTextures.Add(this);
    }

    
    public bool IsDestroyed { get; private set; }

    public Texture2D Image { get; private set; }

    public TextureFormat Format { get; private set; }

    public string URL { get; private set; }

    public void Destroy()
    {
        // The IsDestroyed guard makes repeat calls harmless, so the cache's usage count drops at
        // most once per instance.
        if (!this.IsDestroyed)
        {
            if (remainingWebTextures.Contains(this))
            {
                remainingWebTextures.Remove(this);
            }
            this.IsDestroyed = true;
            // Let manager know that we use the texture no more
            if (webTextureCache != null)
            {
                webTextureCache.RemoveTextureUsage(this.Format);
            }
        }
    }

    // For debug to see all webtextures not destroyed
    static List<WebTexture> remainingWebTextures = new List<WebTexture>();
}
