/*
 * Holds the mid-level view's weapon-selected signal and fetches a web texture by path, putting it
 * on Image when the fetch calls back.
 */
using UnityEngine;
using Twitch;
using strange.extensions.signal.impl;

public partial class WeaponTreeMidLevel : BaseView
{
    public WeaponTreeMidLevel()
        : base()
    {
        MidLevelWeaponSelectedSignal = new Signal<string>();
    }

    public void LoadImage(string path)
    {
        WebTextureManager.GetWebTexture(path, null, OnLoad);
    }

    private void OnLoad(WebTexture webTexture)
    {
        Image.mainTexture = webTexture.Image;
    }
}
