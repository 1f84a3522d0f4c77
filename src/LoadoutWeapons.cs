/*
 * Weapon loadout view adding a nullable default weapon slot and its prefab resource path, set
 * statically.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using Twitch;
using strange.extensions.context.api;
using strange.extensions.injector.api;

public class LoadoutWeapons : BaseLoadoutView
{
    public static string PREFAB_PATH;
    public WeaponSlots? DeafultSlot;

    static LoadoutWeapons()
    {
        PREFAB_PATH = "Prefabs/UI/Loadout/LoadoutWeapons";
    }
}
