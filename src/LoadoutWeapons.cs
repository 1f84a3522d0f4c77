using UnityEngine;
using strange.extensions.signal.impl;
using Twitch;
using ApexServices;
using strange.extensions.context.api;
using strange.extensions.injector.api;
using ApexServices.Persistence;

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
