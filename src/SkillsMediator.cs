/*
 * Loads the locale-specific coming-soon image named by the view and shows it on the view's texture
 * once it arrives.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using Twitch;

public partial class SkillsMediator : Mediator
{
    public override void OnRegister()
    {
        WebTextureManager.GetLocaleSpecificWebTexture(view.ComingSoonImageName, null, OnLoad);
    }

    private void OnLoad(WebTexture webTexture)
    {
        // The callback skips the assignment when the view or its texture is null.
        if (view != null && view.ComingSoon != null)
        {
            view.ComingSoon.mainTexture = webTexture.Image;
        }
    }
}
