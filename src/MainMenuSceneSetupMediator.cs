/*
 * Connects the main menu scene view to app signals. Preview signals go to the character and weapon
 * previews, navigation and camera signals pick a virtual camera, and drag signals spin or reset
 * the preview roots. On registration it renders each camera under the main camera into one
 * screen-sized render texture, which background textures receive through SubscribeBackground. It
 * then moves to the home camera and, on the first login, offers a display name change. OnRemove,
 * also run from OnDestroy, releases that texture and detaches the listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using IxroNix;
using strange.extensions.mediation.impl;
using Twitch;
using Twitch.Shared;

public partial class MainMenuSceneSetupMediator : Mediator
{
    public RenderTexture MainCameraRender
    {
        get
        {
            return mainCameraRender;
        }
    }


    public MainMenuSceneSetupMediator() :
        base()
    {
        cameraStack = new Stack<NavigableType>();
    }


    public override void OnRegister()
    {
        base.OnRegister();
        // Runs first because it creates the weapon preview whose RemovePreviews is bound below,
        // and it records the default rotations that the reset uses.
        view.Initialize();

        //init signals
        AvatarPreviewEquipWeaponSignal.AddListener(EquipWeapon);
        AvatarPreviewPlayPwnSignal.AddListener(PlayPwn);

        AvatarPreviewEquipPartSignal.AddListener(EquipPart);
        AvatarPreviewHighlightPartSignal.AddListener(HighlightPart);
        AvatarPreviewDisplayWeaponSignal.AddListener(DisplayWeapon);

        WeaponPreviewSignal.AddListener(Preview);
        WeaponPreviewHighlightPartSignal.AddListener(HighlightPart);
        WeaponPreviewModPreviewSignal.AddListener(PreviewMod);
        WeaponPreviewClearPreviewSignal.AddListener(view.WeaponPreview.RemovePreviews);

        SubscribeBackgroundSignal.AddListener(SubscribeBackground);

        MainMenuCameraSignal.AddListener(OnMainMenuCamera);
        NavigationSignal.AddListener(OnNavigation);
        BindAvatarToProfileSignal.AddListener(ShowProfile);
        RotatePreviewSignal.AddListener(HandleRotation);
        RotatePreviewResetSignal.AddListener(HandleRotationReset);

        //create render texture for the main camera
        mainCameraRender = new RenderTexture(Screen.width, Screen.height, 24);
        mainCameraRender.Create();

        var allCameras = view.MainCamera.GetComponentsInChildren<Camera>();
        foreach (var cam in allCameras)
            cam.targetTexture = mainCameraRender;

        // Dispatched only after the camera listener is attached, so the home angle is set through
        // OnMainMenuCamera.
        MainMenuCameraSignal.Dispatch(MainMenuCamera.HOME);

        BetaAnalytics.Instance.PrepairOneTimeEvent("player_starts_game_first_time");
        BetaAnalytics.Instance.PrepairMainMenuEvent("player_kill/death_count");
        AccountNameOnFirstTimeStart();
    }

    public void OnDestroy()
    {
        OnRemove();
    }

    public override void OnRemove()
    {
        base.OnRemove();

        //free mem
        mainCameraRender.Release();

        AvatarPreviewEquipWeaponSignal.RemoveListener(EquipWeapon);
        AvatarPreviewPlayPwnSignal.RemoveListener(PlayPwn);

        AvatarPreviewEquipPartSignal.RemoveListener(EquipPart);
        AvatarPreviewHighlightPartSignal.RemoveListener(HighlightPart);

        WeaponPreviewSignal.RemoveListener(Preview);
        WeaponPreviewHighlightPartSignal.RemoveListener(HighlightPart);
        WeaponPreviewModPreviewSignal.RemoveListener(PreviewMod);
        WeaponPreviewClearPreviewSignal.RemoveListener(view.WeaponPreview.RemovePreviews);

        SubscribeBackgroundSignal.RemoveListener(SubscribeBackground);

        MainMenuCameraSignal.RemoveListener(OnMainMenuCamera);
        NavigationSignal.RemoveListener(OnNavigation);
        BindAvatarToProfileSignal.RemoveListener(ShowProfile);
        AvatarPreviewDisplayWeaponSignal.RemoveListener(DisplayWeapon);
        RotatePreviewSignal.RemoveListener(HandleRotation);
        RotatePreviewResetSignal.RemoveListener(HandleRotationReset);
    }

    void OnNavigation(NavigableType type, bool state)
    {
        // Only entering a screen (state true) that has a mapped camera angle switches the camera;
        // leaving a screen changes nothing.
        if (!view.NavigbleToCamera.ContainsKey(type) || !state)
            return;

        OnMainMenuCamera(view.NavigbleToCamera[type]);
    }


    void OnMainMenuCamera(MainMenuCamera angle)
    {
        // An angle without a virtual camera is logged and ignored before the rotation reset, so
        // the view stays as it was.
        if (!view.AnglesToVirtualCameras.ContainsKey(angle))
        {
            Debug.Log("######## NAVIGATION #### Not found: " + angle);
            return;
        }

        // The preview roots turn back to their default facing before the camera changes.
        RotatePreviewResetSignal.Dispatch();
        view.SetCamera(angle);
    }

    void EquipWeapon(string weaponId, bool isPreview)
    {
        view.CharacterPreview.SetWeapon(weaponId);
    }

    void PlayPwn(string pwnId)
    {
        view.CharacterPreview.PlayPwn(pwnId);
    }

    void EquipPart(string partId, bool isPreview)
    {
        view.CharacterPreview.SetBodyPart(partId);
    }

    void HighlightPart(int partIndex)
    {
        view.CharacterPreview.SetHighlightedPart(partIndex);
    }

    void SubscribeBackground(UITexture subscriber)
    {
        // Every subscriber shows this same render texture, so each background shows the live menu
        // scene.
        subscriber.mainTexture = MainCameraRender;
    }

    void DisplayWeapon(bool isWeaponVisible)
    {
        view.CharacterPreview.IsWeaponView = isWeaponVisible;
    }

    void ShowProfile()
    {
        view.CharacterPreview.ShowProfile();
    }


    void Preview(WeaponDefinition weaponDef)
    {
        if (weaponDef != null)
            view.WeaponPreview.SetWeapon(weaponDef);
    }


    void HighlightPart(WeaponModCategory cat)
    {
        view.WeaponPreview.SetHighlightedPart(cat);
    }


    void PreviewMod(ModVo vo)
    {
        // Looks up the weapon by id, then its mod; an unknown mod id shows nothing.
        WeaponDefinition weaponDef = GlobalGameData.Data.GetWeaponByID(vo.WeaponId);
        WeaponModDefinition modDef = null;

        if (weaponDef.Mods.TryGetValue(vo.ModId, out modDef))
            view.WeaponPreview.PreviewMod(modDef);
    }


    void HandleRotation(float x)
    {
        // The drag value is negated, so a drag with positive x gives a negative spin velocity.
        view.SetRotationVelocity(-x);
    }


    void HandleRotationReset()
    {
        view.ResetRotation();
    }

    private void AccountNameOnFirstTimeStart()
    {
        // Only the first login (a total of 1) sets the settings first-time flag and offers the
        // name dialog.
        if (ProfileManager.Profile.Stats.Connection.TotalLogins == 1)
        {
            ProfileManager.GoToSettingsFirstTimeStart = true;

            ChangeAccountNameDialogData vo = new ChangeAccountNameDialogData();
            vo.TitleText = "Change Your Display Name";
            vo.BodyText = string.Empty;
            vo.OkButtonText = LocDataManager.GetString(LocStrings.DialogButton_ChangeAccountNameDialog);
            vo.CancelButtonText = LocDataManager.GetString(LocStrings.DialogButton_Cancel);
            vo.ShowCloseButton = true;
            // Only an OK dismissal asks for the account name update; cancel or close does nothing.
            vo.Callback = (ChangeAccountNameDialogDismissedType type) =>
                {
                    if (type == ChangeAccountNameDialogDismissedType.Ok)
                        UpdateAccountNameSignal.Dispatch();
                };

            popup.Dispatch(vo, true);
        }
    }
}
