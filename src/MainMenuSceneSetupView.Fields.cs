using System;
using UnityEngine;
using IxroNix;
using Cinemachine;
using strange.extensions.mediation.impl;
using Twitch;

public partial class MainMenuSceneSetupView
{
	public MainMenuSceneSetupView.AnglesToDOFsDictionary anglesToDOF;
	public MainMenuSceneSetupView.AnglesToVirtualCamerasDictionary anglesToVirtualCameras;
	public MainMenuCamera cameraCurrentActive;
	public CharacterPreview characterPreview;
	public Transform characterPreviewRoot;
	/// <summary>
	/// default(Quaternion) is all zeros, not identity, so an unassigned default rotation is not a
	/// usable rotation.
	/// </summary>
	public Quaternion defaultCharacterRootRotation;
	public Quaternion defaultWeaponRootRotation;
	/// <summary>
	/// dofTween and rotationTween are int handles, not tween objects; 0 is their default.
	/// </summary>
	public int dofTween;
	public float dofTweenTime;
	public Camera mainCamera;
	public MainMenuSceneSetupView.NavigbleToCameraDictionary navigbleToCamera;
	public int rotationTween;
	public float rotationVelocity;
	public float rotationVelocityDerivative;
	public WeaponPreview weaponPreview;
	public Transform weaponPreviewRoot;
	public DepthOfField dofComponent;

	[Serializable]
	public class DOFSetup
	{
		public float focalLength;
		public float aperture;
	}

	// The depth-of-field effect on the main camera; only the two values the view tweens are kept.
	public class DepthOfField : MonoBehaviour
	{
		public float focusPlaneZ;
		public float m_lensRadius;
	}
}
