using UnityEngine;
using strange.extensions.signal.impl;
using Twitch;
using strange.extensions.context.api;
using strange.extensions.injector.api;

/// <summary>
/// Sets the shared prefab path from the static constructor, before the view is first loaded.
/// </summary>
public class LoadoutWeapons : BaseLoadoutView
{
    static LoadoutWeapons()
    {
        PREFAB_PATH = "Prefabs/UI/Loadout/LoadoutWeapons";
    }
}
