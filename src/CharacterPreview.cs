using Twitch;
using System;
using System.Collections.Generic;
using System.Linq;
using Twitch.DataContracts.GameServer;
using UnityEngine;

[AddComponentMenu("Valvafen/MainMenu/CharacterPreview/CharacterPreview")]
public partial class CharacterPreview : MonoBehaviour
{
    #region Setup

    private void Awake()
    {
        currentAvatarLoadout = new PlayerAvatarLoadoutData();
    }

    public void Start()
    {
        isOpenGl = SystemInfo.graphicsDeviceVersion.ToLower().Contains("opengl");

        SetupPlayerModel();
    }

    public void SetRenderTexture(RenderTexture renderTexture)
    {
        if (renderTexture == null || renderTexture.width <= 1 || renderTexture.height <= 1)
        {
            return;
        }
    }

    public void SetEnabled(bool enable)
    {
        if (enabled == enable)
        {
            return;
        }

        enabled = enable;
        // deactivating preview disables all lights, enabling reenables them
        Light[] lights = GetComponentsInChildren<Light>(true);
        foreach (var light in lights)
        {
            light.enabled = enabled;
        }
    }

    #endregion

    #region Player Model

    private void SetupPlayerModel()
    {
        GameObjectUtilities.DestroyAllChildren(PlayerModelHolder);

        GameObject remotePlayerPrefab = (GameObject)Instantiate(ResourceBundle.Load("Prefabs/Server Objects/Players/RemotePlayer"));

        remotePlayerPrefab.transform.parent = PlayerModelHolder.transform;
        remotePlayerPrefab.transform.localPosition = Vector3.zero;
        remotePlayerPrefab.transform.localRotation = Quaternion.identity;
        remotePlayerPrefab.name = "PlayerPreviewModel";

        // Get a reference to the model
        playerModel = remotePlayerPrefab.GetComponent<RemotePlayer>();
        playerModel.AnimationComponent.AlwaysAnimate = true;

        // Grab the bones from the default model and cache them
        SkinnedMeshRenderer meshRenderer = playerModel.gameObject.GetComponentInChildren<SkinnedMeshRenderer>(true);
        foreach (var bone in meshRenderer.bones)
        {
            playerBones.Add(bone.name, bone);
        }

        // Disable the original model mesh
        meshRenderer.enabled = false;

        ShowProfile();
    }

    public void ShowProfile()
    {
        if (playerModel == null)
        {
            return;
        }

        //Set Avatar parts
        for (int i = 0; i < 5; i++)
        {
            var avatarPart = ProfileManager.Profile.Avatar.GetAvatarPartInSlot((BodyPartSlots)i);

            SetBodyPart(avatarPart.Id);
        }

        SetWeapon(ProfileManager.Profile.Weapons.Loadout.PrimaryWeaponID);
    }

    /// <summary>
    /// Set by part ID
    /// </summary>
    /// <param name="partId"></param>
    public void SetBodyPart(string partId)
    {
        // Skip it if it's already set on this slot.
        AvatarPartDefinition bodyPartDefinition = null;
        GlobalGameData.Data.AvatarPartsByID.TryGetValue(partId, out bodyPartDefinition);

        // Currently all avatar parts use lazy content load which instantiates a prefab when it is loaded so changing another avatar part, e.g. clothes, 
        // could mean that the previous body part is added to the body slots because the prefab loading was completed after changed to the other body part.
        if (bodyPartDefinition == null || currentAvatarLoadout.GetPartInSlot(bodyPartDefinition.BodySlot).ID == partId)
        {
            return;
        }

        // The loadout is updated before the mesh loads, so a second request for the same part
        // returns early while its first load is still pending.
        currentAvatarLoadout.SetPartInSlot(bodyPartDefinition.BodySlot, partId, 0f);

        // Lazy Load the correct mesh for the Character Wheel Display
        CharacterPreviewMeshLazyLoader previewMeshLoader = GetComponent<CharacterPreviewMeshLazyLoader>();
        if (previewMeshLoader == null)
        {
            previewMeshLoader = gameObject.AddComponent<CharacterPreviewMeshLazyLoader>();
        }

        previewMeshLoader.LoadBodyPart(partId);
    }

    /// <summary>
    /// Returns the bones so each parent comes before its children; a bone is taken only when its
    /// parent is no longer in the pending list. Each pass moves one bone, so n bones take n passes.
    /// </summary>
    private List<Transform> GetOrderedTransforms(Transform[] transform)
    {
        List<Transform> transforms = transform.ToList<Transform>();
        List<Transform> transformOut = new List<Transform>();

        while (transforms.Count > 0)
        {
            foreach (Transform xform in transforms)
            {
                int index = transforms.IndexOf(xform.parent);
                if (index == -1)
                {
                    transforms.Remove(xform);
                    transformOut.Add(xform);
                    // The break is required because the list was changed; going on with the
                    // foreach would throw on the changed collection.
                    break;
                }
            }
        }
        return transformOut;
    }

    /// <summary>
    /// Set the body part
    /// </summary>
    /// <param name="slot"></param>
    /// <param name="prefab"></param>
    public void SetBodyPart(BodyPartSlots slot, GameObject prefab)
    {
        // Get rid of it if it's already set on this slot.
        if (BodyParts[(int)slot] != null)
        {
            // Remove specific bone associations
            int cacheParts = boneAssociations.Count;
            // Walks backwards so RemoveAt does not shift entries that are still to be checked.
            for (int rmIndex = cacheParts - 1; rmIndex >= 0; rmIndex--)
            {
                bool currentSlotContainsPart = false;
                Transform bone = boneAssociations[rmIndex][0];
                foreach (Transform partBone in ((SkinnedMeshRenderer)MeshRenderers[(int)slot]).bones)
                {
                    if (partBone == bone)
                    {
                        currentSlotContainsPart = true;
                    }
                }
                if (currentSlotContainsPart)
                {
                    boneAssociations.RemoveAt(rmIndex);
                }
            }

            Destroy(BodyParts[(int)slot]);
        }

        // Instantiate it.
        GameObject body = (GameObject)Instantiate(prefab);
        body.name = slot.ToString();

        // Parent it.
        body.transform.parent = PlayerModelHolder.transform;

        // Set its position and scale/rotation.
        body.transform.position = playerModel.transform.position;
        body.transform.rotation = playerModel.transform.rotation;
        // Copies the model's world pose so the part's bones start where the hidden base mesh sits
        // before the associations take over.
        body.transform.localScale = playerModel.transform.localScale;

        // Should be at default layer
        GameObjectUtilities.SetLayerRecursively(body, LayerMask.NameToLayer("Default"));

        // Set it in the array.
        BodyParts[(int)slot] = body;

        // Get the mesh so we can shoot its bones/materials around.
        SkinnedMeshRenderer mesh = body.GetComponentInChildren<SkinnedMeshRenderer>();
        mesh.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.BlendProbes;

        // Set it in the mesh array.
        MeshRenderers[(int)slot] = mesh;

        // Order the bones so that parents come before their children
        List<Transform> orderTransforms = GetOrderedTransforms(mesh.bones);

        // Cache the bone associations between the part and the model so that
        // we know how to move them later.
        foreach (Transform xform in orderTransforms)
        {
            if (playerBones.ContainsKey(xform.name))
            {
                boneAssociations.Add(new[] { xform, playerBones[xform.name] });
            }
        }

        // We need to clone these materials to prevent the AI or enemy models from reciving the same materials 
        // Clone and merge these materials 
        Material[] materials = (Material[])mesh.sharedMaterials.Clone();
        for (int matIndex = 0; matIndex < materials.Length; matIndex++)
        {
            if (materials[matIndex].shader.name.EndsWith("Character"))
            {
                materials[matIndex] = MaterialUtilities.MergeMaterial(GlobalResources.GetGlobalResources().Materials.CharacterWithSilhouette, materials[matIndex]);
                MaterialsToDestroy.Add(materials[matIndex]);
            }
        }
        mesh.materials = materials;

        // The merged materials start without an outline, and the saved highlight index is then
        // applied again, because the old part's materials were just replaced.
        ClearSilhouette(mesh);
        // Set the highlight color on the set part
        // We have to call this here as new materials are composited on each part
        SetHighlightedPart(highlightedPartIndex);
        // Snaps the new part to the model's current pose at once rather than waiting for the next
        // Update.
        UpdateBonePositions();
    }

    public void SetWeapon(string weaponId)
    {
        WeaponDefinition weaponDefinition = null;

        if (GlobalGameData.Data.WeaponsByID.TryGetValue(weaponId, out weaponDefinition))
        {
            SetWeapon(weaponDefinition);
        }
        else
        {
            Debug.LogError("Unable to find WeaponDefinition corresponding to weaponId: " + weaponId);
        }
    }

    /// <summary>
    /// Set the weapon in its slot.
    /// </summary>
    /// <param name="weaponDefinition"></param>
    public void SetWeapon(WeaponDefinition weaponDefinition)
    {
        // Melee and gear weapons are never shown; the preview stays on the last primary or
        // secondary weapon.
        if (weaponDefinition.Slot == WeaponSlots.Melee || weaponDefinition.Slot == WeaponSlots.Gear || playerModel == null)
        {
            return;
        }

        currentWeaponData = new Twitch.DataContracts.GameServer.PlayerWeaponData();
        currentWeaponData.WeaponID = weaponDefinition.Id;

        // An owned weapon shows its attached mods; one that is not owned shows only the mods that
        // come with it.
        Twitch.DataContracts.Profile.Weapon profileWeapon = ProfileManager.Profile.Weapons.GetOwnedWeapon(weaponDefinition.Id);
        if (profileWeapon != null)
        {
            foreach (var keyValuePair in profileWeapon.AttachedMods)
            {
                currentWeaponData.Mods[keyValuePair.Key] = keyValuePair.Value;
            }
        }
        else
        {
            var modsToInclude = weaponDefinition.Mods.Values.Where(o => o.IncludeWithWeapon == true).ToList();
            foreach (var weaponMod in modsToInclude)
            {
                currentWeaponData.Mods[weaponMod.ModCategory] = weaponMod.Id;
            }
        }

        playerModel.SetPlayerWeaponDataInSlot(weaponDefinition.Slot, currentWeaponData);
        playerModel.SetEquippedWeapon(weaponDefinition.Slot);

        // A weapon change ends any running taunt along with its sound, so Update goes back to the
        // idle cycle.
        pwnDefinition = null;
        playerModel.AnimationComponent.StopPwnAnimation();
        if (pwnSound != null)
        {
            pwnSound.GetComponent<AudioSource>().Stop();
        }
    }

    public void SetWeaponSlot(WeaponSlots weaponSlot)
    {
        Twitch.DataContracts.Profile.WeaponLoadout loadout = ProfileManager.Profile.Weapons.Loadout;
        string weaponId = loadout.GetWeaponIDInSlot(weaponSlot);
        SetWeapon(weaponId);
    }

    public void RefreshWeapon()
    {
        SetWeapon(currentWeaponData.WeaponID);
    }

    /// <summary>
    /// Runs from FixedUpdate after characterWeaponGO was cleared. Slot 5 of MeshRenderers holds the
    /// weapon after the five body slots, so SetHighlightedPart(5) outlines the weapon.
    /// </summary>
    private void HandleWeaponChange()
    {
        // We have changed weapons, we need to reset our cached off mesh renderers
        Renderer charRenderer = playerModel.EquippedWeapon.WeaponGO.GetComponentInChildren<Renderer>();
        if (charRenderer == null)
        {
            // With no renderer found, the field stays null and this runs again on the next
            // FixedUpdate, until the weapon's renderer appears.
            characterWeaponGO = null;
            return;
        }
        characterWeaponGO = charRenderer.gameObject;
        MeshRenderers[5] = charRenderer;

        Material[] materials = (Material[])charRenderer.sharedMaterials.Clone();
        for (int matIndex = 0; matIndex < materials.Length; matIndex++)
        {
            // The loading placeholder material is left as it is so it is not merged into a
            // silhouette copy.
            if (materials[matIndex] != null && materials[matIndex].shader.name.EndsWith("/Weapon") && materials[matIndex] != GlobalResources.GetGlobalResources().Materials.LoadingHiFiEffect)
            {
                materials[matIndex] = MaterialUtilities.MergeMaterial(GlobalResources.GetGlobalResources().Materials.WeaponWithSilhouette, materials[matIndex]);
                MaterialsToDestroy.Add(materials[matIndex]);
            }
        }
        charRenderer.materials = materials;

        ClearSilhouette(charRenderer);
        // Set the highlight color on the set part
        // We have to call this here as new materials are composited on each part
        SetHighlightedPart(highlightedPartIndex);
    }

    #region Clean-up

    /// <summary>
    /// Cleanup our 3D Preview
    /// </summary>
    private void OnDestroy()
    {
        Destroy(PlayerModelHolder);

        foreach (var material in MaterialsToDestroy)
        {
            Destroy(material);
        }
    }

    #endregion

    #endregion

    #region AI Bones Linked to Player Bones

    /// <summary>
    /// Update the bones on the player model to match the values on the AI model.
    /// This is done through a cached list of bone associations. 
    /// </summary>
    private void UpdateBonePositions()
    {
        foreach (var association in boneAssociations)
        {
            association[0].position = association[1].position;
            association[0].rotation = association[1].rotation;
        }
    }

    /// <summary>
    /// Updates the bones and the idle or pwn animation.
    /// </summary>
    public void Update()
    {
        // Prevent a crash from mashing the mood button before the preview is ready to show pwns.
        if (playerModel == null)
        {
            return;
        }

        UpdateBonePositions();

        if (pwnDefinition != null)
        {
            float pwnNormalizedTime = playerModel.GetPwnProgress();
            if (pwnNormalizedTime == -1)
            {
                pwnDefinition = null;
                playerModel.AnimationComponent.StopPwnAnimation();
            }
        }
        else
        {
            timeSinceWaitAnim += Time.deltaTime;
            // The idle time loops with period Every + Length; the secondary animation plays only
            // in the last Length seconds. For example, with Every 10 and Length 2 it plays from 10
            // to 12 s and the timer then resets.
            if (timeSinceWaitAnim >= PlayWaitAnimEvery + PlayWaitAnimLength)
            {
                timeSinceWaitAnim = 0;
            }
            bool playSecondaryAnim = timeSinceWaitAnim >= PlayWaitAnimEvery;
            playerModel.AnimationComponent.AnimateUIAction(!IsWeaponView, playSecondaryAnim);

            if (playerModel.EquippedWeapon != null && playerModel.EquippedWeapon.WeaponFx != null &&
                playerModel.EquippedWeapon.WeaponFx.IsVisible != IsWeaponView)
            {
                playerModel.EquippedWeapon.WeaponFx.IsVisible = IsWeaponView;
            }
        }
    }

    private const float THROW_SPEED_SLOWDOWN = 0.98f;
    private const float MAX_VIEW_MOVE = 20f;
    private const float MOUSE_MOVE_MULTIPLIER = 0.005f;
    /// <summary>
    /// While the button is held, the model spins by the horizontal mouse change in this step. After
    /// release, a throw speed carries on and decays by 0.98 each fixed step, so about 34 steps
    /// halve it.
    /// </summary>
    public void FixedUpdate()
    {
        // Spin around.
        if (mousePressedAt > 0)
        {
            mouseMovedAfterPress += Mathf.Abs(lastMouse.x - Input.mousePosition.x) + Mathf.Abs(lastMouse.y - Input.mousePosition.y);
            PlayerModelHolder.transform.RotateAround(PlayerModelHolder.transform.position, new Vector3(0, 0.1f, 0),
                lastMouse.x - Input.mousePosition.x);
        }
        else if (Mathf.Abs(mouseThrowSpeed) > 0)
        {
            // Any throw spin marks the press as used, with -1.
            mouseMovedAfterPress = -1;
            PlayerModelHolder.transform.RotateAround(PlayerModelHolder.transform.position, new Vector3(0, 0.1f, 0), mouseThrowSpeed);
            mouseThrowSpeed *= THROW_SPEED_SLOWDOWN;
        }

        // On release, the last step's mouse speed becomes the throw speed, scaled by 0.005 and
        // clamped to ±20 degrees per step. For example, 40 px in 0.02 s gives 10.
        if (mousePressedAt > 0 && !Input.GetMouseButton(0))
        {
            mouseThrowSpeed = Mathf.Clamp(MOUSE_MOVE_MULTIPLIER * (lastMouse.x - Input.mousePosition.x) / Time.deltaTime, -MAX_VIEW_MOVE, MAX_VIEW_MOVE);
            mousePressedAt = -1;
        }
        // Stored every step so that the next step's change covers only one interval.
        lastMouse = Input.mousePosition;

        // If we have a new weapon equipped, we need to cache the off mesh(s)
        if (playerModel != null && playerModel.EquippedWeapon != null && characterWeaponGO == null)
        {
            HandleWeaponChange();
        }
    }
    #endregion

    #region Silhouette

    /// <summary>
    /// Sets the part that will have its slihouette rendered.
    /// </summary>
    /// <param name="rendererIndex"></param>
    public void SetHighlightedPart(int rendererIndex)
    {
        if (highlightedPartIndex > -1)
        {
            ClearSilhouette(MeshRenderers[highlightedPartIndex]);
        }
        highlightedPartIndex = rendererIndex;

        // index of -1 means clear silhouette
        if (highlightedPartIndex == -1)
        {
            return;
        }

        Renderer renderer = MeshRenderers[rendererIndex];
        SetSilhoutte(renderer, HighlightColor, HighlightWidth);
    }

    /// <summary>
    /// Clears the silhouettes of the combined renderer if it has one.
    /// </summary>
    /// <param name="renderer"></param>
    private void ClearSilhouette(Renderer renderer)
    {
        SetSilhoutte(renderer, Color.clear, 0);
    }

    /// <summary>
    /// Sets the slihouette colors of a renderer.
    /// </summary>
    private void SetSilhoutte(Renderer renderer, Color color, float width)
    {
        if (renderer == null)
        {
            return;
        }

        // Writes to the shared materials on purpose; these are the per-instance merged copies made
        // when the part was set, so other models are not touched.
        Material[] materials = renderer.sharedMaterials;
        foreach (var material in materials)
        {
            material.SetColor("_SilhoutteTopColor", color);
            material.SetColor("_SilhoutteBottomColor", color);
            material.SetFloat("_SilhoutteWidth", width);
        }
    }
    #endregion

    /// <summary>
    /// Handles when the preview mesh is pressed
    /// </summary>
    /// <param name="go"></param>
    /// <param name="pressed"></param>
    public void MousePress(GameObject go, bool pressed)
    {
        if (pressed)
        {
            mousePressedAt = Time.time;
            mouseMovedAfterPress = 0f;
        }
    }

    /// <summary>
    /// Restarts the idle timer. The ID must exist in PwnsByID, or the indexer throws. If the bundle
    /// is not cached yet, the default resource plays now, and PwnDownloaded plays the taunt again
    /// once the bundle arrives.
    /// </summary>
    public void PlayPwn(string pwnId)
    {
        timeSinceWaitAnim = 0;
        PwnDefinition pwnDef = GlobalGameData.Data.PwnsByID[pwnId];
        pwnDefinition = pwnDef;

        // Default the pwn resource to the default if no content is found for the PWN
        PwnResource pwnResource = DefaultPwnResource;
        // Check if the pwn asset has been downloaded
        GameObject pwnContent = AssetManager.TryGetCachedBundle(pwnDef.Id);
        if (pwnContent == null)
        {
            // If it has not been, start the download and keep the default resource
            AssetManager.LoadBundleIntoMemory(pwnDef.Id, true, 1, null, PwnDownloaded);
        }
        else if (pwnContent.GetComponent<PwnResource>() != null)
        {
            // if the pwn content exists, use that resource
            pwnResource = pwnContent.GetComponent<PwnResource>();
        }

        // We must have a pwn resource to play the pwn animation, but only change the sound or animation if the downloaded resource is not the default
        if (pwnResource != null)
        {
            // The current sound is stopped only when the clip changes, so replaying the same taunt
            // does not cut its own sound.
            bool newSound = !(pwnSound != null && pwnResource.PwnSound != null && pwnSound.GetComponent<AudioSource>().clip == pwnResource.PwnSound.GetComponent<AudioSource>().clip);

            if (pwnSound != null && newSound)
            {
                pwnSound.GetComponent<AudioSource>().Stop();
            }

            if (pwnResource.PwnSound != null)
            {
                AudioSource pwnAudioSound = pwnResource.PwnSound.GetComponent<AudioSource>();
                SingletonBehaviour<WorldAudioManager>.Instance.PlayAudio(pwnAudioSound.clip, WorldAudioManager.AudioSourceType.GUI, UnityEngine.Camera.main.transform);
            }

            playerModel.AnimationComponent.StopPwnAnimation();
            playerModel.AnimationComponent.PlayPwnAnimation(pwnResource.PwnAnimation, pwnDef.Duration, pwnResource.LoopAnimation);

            if (playerModel.EquippedWeapon != null && playerModel.EquippedWeapon.WeaponFx != null)
            {
                playerModel.EquippedWeapon.WeaponFx.IsVisible = false;
            }
        }
    }

    private void PwnDownloaded(AssetReference asset)
    {
        PwnResource pwnResource = asset.Prefab.GetComponent<PwnResource>();
        // Plays again only if this taunt is still the one selected; a taunt that was replaced or
        // has finished is ignored.
        if (pwnDefinition != null && pwnDefinition.Id == pwnResource.PwnId)
        {
            PlayPwn(pwnDefinition.Id);
        }
    }

    public bool IsPreviewingPart(string id)
    {
        for (int i = 0; i < 5; i++)
        {
            var avatarPartId = currentAvatarLoadout.GetPartInSlot((BodyPartSlots)i).ID;

            if (avatarPartId == id)
            {
                return true;
            }
        }

        // The loop index is never used; this only checks the current weapon ID.
        for (int i = 0; i < 3; i++)
        {
            if (currentWeaponData.WeaponID == id)
            {
                return true;
            }
        }

        return false;
    }

    private WeaponSlots GetCurrentWeaponSlot()
    {
        if (currentWeaponData == null)
        {
            return WeaponSlots.Primary;
        }

        WeaponDefinition weaponDef = null;

        if (GlobalGameData.Data.WeaponsByID.TryGetValue(currentWeaponData.WeaponID, out weaponDef))
        {
            return weaponDef.Slot;
        }

        return WeaponSlots.Primary;
    }
}
