/*
 * Frees memory on request by forcing two garbage collections, then unloading unused Unity assets
 * and flushing unused web textures.
 */
using System;
using Twitch;
using UnityEngine;

namespace Twitch.Client.Shared.Commands
{
    public class MemoryCleanupCommand : strange.extensions.command.impl.Command
    {
        public override void Execute()
        {
            GC.Collect();
            GC.Collect();
            Resources.UnloadUnusedAssets();
            WebTextureManager.FlushUnusedTextures();
        }
    }
}
