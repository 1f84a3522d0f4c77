public delegate void WebTextureReadyCallback(WebTexture texture);
