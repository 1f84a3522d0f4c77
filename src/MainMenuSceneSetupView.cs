/*
 * Builds the main menu 3D scene. It loads the character and weapon preview prefabs under their
 * roots, switches Cinemachine virtual cameras by angle while tweening the depth-of-field focus,
 * and spins both preview roots together from drag input. rotationTween holds the id of the running
 * reset tween, or -1; while a reset runs, Update stops the drag spin so the two never fight.
 * Initialize must run before ResetRotation, because it records the default root rotations.
 */
using System;
using UnityEngine;
using IxroNix;
using Cinemachine;
using strange.extensions.mediation.impl;
using Twitch;

public partial class MainMenuSceneSetupView : Navigable, IExplicitRootContext
{
    /*----------------------------------------*/
    public Type GetContextType { get { return typeof(MainMenuContextView); } }
    /*----------------------------------------*/

    public CharacterPreview CharacterPreview
    {
        get { return characterPreview; }
        set { characterPreview = value; }
    }

    public WeaponPreview WeaponPreview
    {
        get { return weaponPreview; }
        set { weaponPreview = value; }
    }

    public Camera MainCamera
    {
        get { return mainCamera; }
        set { mainCamera = value; }
    }

    public Transform CharacterPreviewRoot
    {
        get { return characterPreviewRoot; }
    }

    public Transform WeaponPreviewRoot
    {
        get { return weaponPreviewRoot; }
    }

    public AnglesToVirtualCamerasDictionary AnglesToVirtualCameras
    {
        get { return anglesToVirtualCameras; }
    }

    public AnglesToDOFsDictionary AnglesToDOF
    {
        get { return anglesToDOF; }
    }

    public NavigbleToCameraDictionary NavigbleToCamera
    {
        get { return navigbleToCamera; }
    }

    [Serializable]
    public class NavigbleToCameraDictionary : SerializableDictionary<NavigableType, MainMenuCamera> { }

    [Serializable]
    public class AnglesToVirtualCamerasDictionary : SerializableDictionary<MainMenuCamera, CinemachineVirtualCamera> { }

    [Serializable]
    public class AnglesToDOFsDictionary : SerializableDictionary<MainMenuCamera, MainMenuSceneSetupView.DOFSetup> { }

    public MainMenuSceneSetupView() :
        base()
    {
        // -1 marks that no tween is running.
        rotationTween = -1;
        dofTween = -1;
    }

    public void Initialize()
    {
        //init character preview
        var characterPrevGO = (GameObject) Instantiate(ResourceBundle.Load("Prefabs/UI/CharacterPreview"));
        // SetParent with false keeps the prefab's local position and rotation relative to the
        // root.
        characterPrevGO.transform.SetParent(CharacterPreviewRoot, false);
        this.CharacterPreview = characterPrevGO.GetComponent<CharacterPreview>();

        //init weapon preview
        var weaponPrevGO = (GameObject)Instantiate(ResourceBundle.Load("Prefabs/UI/WeaponPreview"));
        weaponPrevGO.transform.SetParent(WeaponPreviewRoot, false);
        this.WeaponPreview = weaponPrevGO.GetComponent<WeaponPreview>();
        weaponPreview.SetEnabled(true);

        defaultCharacterRootRotation = CharacterPreviewRoot.rotation;
        defaultWeaponRootRotation = WeaponPreviewRoot.rotation;
    }

    public void SetCamera(MainMenuCamera angle)
    {
        // Turning off the previous virtual camera leaves only the new one active.
        if (cameraCurrentActive != MainMenuCamera.NONE)
            anglesToVirtualCameras[cameraCurrentActive].gameObject.SetActive(false);

        if (dofTween >= 0)
            TweenTG.Stop(dofTween);

        cameraCurrentActive = angle;

        // The focus tween starts from the current focus plane, so a switch in mid-tween continues
        // smoothly; AnglesToDOF needs an entry for each angle used.
        float startFocalLength = dofComponent.focusPlaneZ;
        float endFocalLength = AnglesToDOF[cameraCurrentActive].focalLength;
        float startAperture = dofComponent.m_lensRadius;
        float endAperture = AnglesToDOF[cameraCurrentActive].aperture;

        TweenTGManager.Instance.StartTween(dofTweenTime, t => dofComponent.focusPlaneZ = -EasingUtility.Interpolate(startFocalLength, endFocalLength, t, IxroNix.Easing.Mode.SmoothStep));
        anglesToVirtualCameras[cameraCurrentActive].gameObject.SetActive(true);
    }



    public void SetRotationVelocity(float rawX)
    {
        float speed = 0.2f;
        // Example: a drag of 100 gives 20 degrees per frame; a drag of 300 gives 60, which is
        // clamped to 45.
        rotationVelocity = Mathf.Clamp(rawX * speed, -45f, 45f);
    }


    public void ResetRotation()
    {
        if (rotationTween >= 0)
            TweenTG.Stop(rotationTween);

        // Zeroing the velocity and its SmoothDamp rate keeps Update from resuming the old spin
        // when the tween ends.
        rotationVelocity = 0f;
        rotationVelocityDerivative = 0f;

        Quaternion startCharacterRotation = CharacterPreviewRoot.rotation;
        Quaternion startWeaponRotation = WeaponPreviewRoot.rotation;

        // Eases both roots from where they are to their Initialize-time rotations over 0.4
        // seconds; the end callback clears the id so the drag spin works again.
        rotationTween = TweenTGManager.Instance.StartTween(0.4f, t =>
        {
            CharacterPreviewRoot.rotation = EasingUtility.Interpolate(startCharacterRotation, defaultCharacterRootRotation, t, IxroNix.Easing.Mode.SmoothStop);
            WeaponPreviewRoot.rotation = EasingUtility.Interpolate(startWeaponRotation, defaultWeaponRootRotation, t, IxroNix.Easing.Mode.SmoothStop);
        }, () =>
        {
            rotationTween = -1;
        });
    }
  


    void Update()
    {
        if (rotationTween < 0)
        {
            // Each frame turns both roots about the up axis by the velocity in degrees, then
            // SmoothDamp decays the velocity toward zero over about 0.1 seconds.
            if (rotationVelocity > Mathf.Epsilon || rotationVelocity < Mathf.Epsilon)
            {
                WeaponPreviewRoot.Rotate(Vector2.up, rotationVelocity);
                CharacterPreviewRoot.Rotate(Vector2.up, rotationVelocity);

                rotationVelocity = Mathf.SmoothDamp(rotationVelocity, 0f, ref rotationVelocityDerivative, 0.1f);
            }
        }
    }
}
