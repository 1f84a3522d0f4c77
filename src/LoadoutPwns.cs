/*
 * Pwn loadout view whose own code only stores its prefab resource path, set statically.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using Twitch;
using strange.extensions.context.api;
using strange.extensions.injector.api;

public class LoadoutPwns : BaseLoadoutView
{
    public static string PREFAB_PATH;

    static LoadoutPwns()
    {
        PREFAB_PATH = "Prefabs/UI/Loadout/LoadoutPwns";
    }
}
