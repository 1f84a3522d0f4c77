public delegate void AssetReadyCallback(AssetReference asset);
