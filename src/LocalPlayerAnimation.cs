/*
 * Drives the first-person arms and weapon through Unity's legacy Animation components. EquipWeapon
 * copies the weapon's LocalWeaponAnimations clips into both components and sets their layers, wrap
 * modes and speeds from the weapon settings. LateUpdate then picks a looping locomotion or aim
 * state each frame, and the Do* methods start one-shot fire, throw, jump, land, equip and reload
 * states on top of it. A reload runs as three parallel queues that Update advances step by step.
 * Timed gameplay events are kept in Triggers, fired from FixedUpdate once the arms clip passes
 * their point, and passed to localPlayer.HandleAnimationEventTriggered.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public partial class LocalPlayerAnimation : MonoBehaviour {

    /// <summary>
    /// Next-fire time for the equipped weapon, stored per weapon id in canFireAgainAtDictionary so
    /// that each weapon keeps its own cooldown across switches. EquipWeapon creates the entry for
    /// an id the first time that weapon is equipped.
    /// </summary>
    private float canFireAgainAt {
        get {
            return canFireAgainAtDictionary[currWeaponId];
        }

        set {
            canFireAgainAtDictionary[currWeaponId] = value;
        }
    }

    public bool IsEquipping
    {
        
        get
        {
            // True while the arms equip clip plays. This needs armsAnimSet and its equip clip to
            // be set.
            return armsAnimComp.IsPlaying(armsAnimSet.equipState.clip.name);
        }
    }
    public bool IsSprinting
    {
        get
        {
            return armsAnimComp.IsPlaying(armsAnimSet.sprintState.clip.name);
        }
    }
    public bool IsAttackEquipping
    {
        get
        {
            // The attack-equip clip is optional, so a missing clip reads as not attack-equipping.
            return armsAnimSet.attackEquipState.clip != null && armsAnimComp.IsPlaying(armsAnimSet.attackEquipState.clip.name);
        }
    }
    public bool IsFiring
    {
        get
        {
            // Compares against the cooldown DoFire set. For example, firing at t=10 with 4 shots
            // per second stores 10.25, so this stays true until then.
            bool isfiring = (Time.time < canFireAgainAt);
            return isfiring;
        }
    }

    public ReloadAnimState ReloadState
    {
        get
        {
            // The state is read from the head of the arms reload queue. Update removes each step
            // once it reaches 90%, so an empty queue means no reload is running.
            if (armsReloadQueue.Count == 0) {
                return ReloadAnimState.NotReloading;
            }

            AnimationState s = armsReloadQueue.Peek();
            if (armsAnimSet.preReloadState.clip != null && s == armsAnimComp[armsAnimSet.preReloadState.clip.name])
            {
                return ReloadAnimState.PreReload;
            }

            if (armsAnimSet.reloadState.clip != null && s == armsAnimComp[armsAnimSet.reloadState.clip.name])
            {
                return ReloadAnimState.Reloading;
            }

            // Any head that is neither the pre-reload nor the reload state is counted as
            // post-reload, the only other kind DoReload enqueues.
            return ReloadAnimState.PostReload;
        }
    }
    public bool IsZoomed
    {
        get {
            return localPlayer.IsZooming;
        }
    }
    public bool IsThrowing {
        get {
            // Guards against a missing component, set or clip, so this can be read before any
            // weapon is equipped.
            if (armsAnimComp == null || armsAnimSet == null || armsAnimSet.throwState == null || armsAnimSet.throwState.clip == null) {
                return false;
            }
            return armsAnimComp.IsPlaying(armsAnimSet.throwState.clip.name);
        }
    }

    private bool isVisible = true;
    public bool IsVisible {
        set {
            if (isVisible != value) {
                isVisible = value;
                // get subobjects
                var renderers = armsAnimComp.GetComponentsInChildren<SkinnedMeshRenderer>();
                // Takes the child skinned mesh with the most bones as the arms mesh and toggles
                // only that renderer. The equipped weapon's visibility then follows the same
                // value.
                var visRenderer = renderers.OrderByDescending(n => n.bones.Count()).First();
                visRenderer.enabled = isVisible;
                localPlayer.EquippedWeapon.IsVisible = IsVisible;
            }
        }
        get {
            return isVisible;
        }
    }

    /// <summary>
    /// Debug overlay, drawn only when printAnimations is set. It lists the enabled arms and weapon
    /// animation states in 20-pixel rows at the right edge of the screen.
    /// </summary>
    void OnGUI() {
        if ( !printAnimations) {
            return;
        }

        int width = 200;
        int lineHeight = 20;
        int y = lineHeight;

        GUI.Label(new Rect(Screen.width - width, y, 200, 20), "LocalPlayer Arms:");
        y += lineHeight;
        foreach (AnimationState state in armsAnimComp) {
            if (state.enabled) {
                GUI.Label(new Rect(Screen.width - width, y, 200, 20), state.name);
                y += lineHeight;
            }
        }

        if (weaponAnimComp == null) {
            return;
        }

        // The weapon list starts at a fixed y of 120. The arms rows start at 40, so this leaves
        // room for four arms rows before the two lists meet.
        y = 6 * lineHeight;
        GUI.Label(new Rect(Screen.width - width, y, 200, 20), "LocalPlayer Weapon:");
        y += lineHeight;
        foreach (AnimationState state in weaponAnimComp) {
            if (state != null && state.enabled) {
                GUI.Label(new Rect(Screen.width - width, y, 200, 20), state.name);
                y += lineHeight;
            }
        }
    }

    void Awake () {
        // components
        motor = GetComponent<SimpleCharacterMotor>();
        localPlayer = GetComponent<LocalPlayer>();
        cameraAnimation = GetComponent<CameraAnimation>();
        // Cached camera reload data. EquipWeapon uses it to rescale the camera reload clip to the
        // weapon's reload time.
        reloadCameraAnimState = cameraAnimation.GetStateData("Reload");

        // Records every clip the arms component starts with, so RemoveAnimState never strips these
        // when a weapon is unequipped.
        foreach (AnimationState state in armsAnimComp) {
            StartingAnimations.Add(state.name);
        }

        // Registers a zero fire time under the empty id.
        canFireAgainAtDictionary[string.Empty] = 0;
    }

	/// <summary>
	/// Advances a running reload. When the head arms step reaches 0.9 normalized time, that step is
	/// dropped from all three queues and the next one starts. Trigger times are clamped to 0.9 as
	/// well, so each step's events come due before the step ends.
	/// </summary>
	void Update () {
	    if (armsReloadQueue.Count > 0) {
            AnimationState armsReloadState = armsReloadQueue.Peek();
            AnimationState weaponReloadState = weaponReloadQueue.Peek();
            if (armsReloadState.normalizedTime >= 0.9f) {
                // add triggers for main reload animation states only (clip names must match)
                if (armsReloadState.clip.name == armsAnimSet.reloadState.clip.name) {
                    AddTriggersFromAnimState(armsAnimSet.reloadState, defaultReloadTrigger);
                }

                // DoReload puts exactly one entry in each queue per step, using null for missing
                // weapon states, so the three queues stay aligned when dequeued together.
                armsReloadQueue.Dequeue();
                weaponReloadQueue.Dequeue();
                soundClipReloadQueue.Dequeue();

                if (armsReloadQueue.Count == 0) {
                    // After the last step, the arms reload state fades to zero weight over 0.3 s
                    // instead of stopping abruptly.
                    armsAnimComp.Blend(armsReloadState.name, 0f, 0.3f);
                    return;
                }
                else {
                    // Repeated reload iterations reuse one AnimationState. Rewinding it makes the
                    // next iteration start from zero instead of staying at the clamped end. The
                    // zero-time CrossFade then switches to it at once.
                    armsAnimComp.Rewind(armsAnimSet.reloadState.clip.name);
                    armsReloadState = armsReloadQueue.Peek();
                    armsAnimComp.CrossFade(armsReloadState.name, 0);
                    weaponReloadState = weaponReloadQueue.Peek();
                    if (weaponReloadState != null) {
                        weaponAnimComp.Play(weaponReloadState.name);
                    }
                    AudioClip reloadSoundClip = soundClipReloadQueue.Peek();
                    if (reloadSoundClip != null) {
                        SingletonBehaviour<WorldAudioManager>.Instance.PlayAudio(reloadSoundClip, WorldAudioManager.AudioSourceType.Reload, Camera.main.transform);
                    }
                }
            }
            if (weaponReloadState != null) {
                // The weapon state is driven by the arms' normalized time each frame, so both
                // reload clips stay in step even if their lengths or speeds differ.
                weaponReloadState.normalizedTime = armsReloadState.normalizedTime;    // synchronize weapon's reload animation to arms
            }
        }
    }

    void FixedUpdate() {
        // CheckForTriggers fires at most one trigger per physics step.
        CheckForTriggers();
    }

    /// <summary>
    /// Chooses the looping state in priority order: aim without a scope texture, then sprint, then
    /// run, and idle otherwise. These states are on layer 1, so layer 2 and 3 one-shots play over
    /// them. The method does nothing without an equipped set or during an attack equip, so the
    /// attack equip is not cross-faded away.
    /// </summary>
    void LateUpdate () {
        if (armsAnimSet == null || IsAttackEquipping) {
            return;
        }
        // While zoomed with a weapon that has a scope texture, this branch is skipped and the
        // locomotion states below apply.
        if (localPlayer.IsZooming && (localPlayer.EquippedWeapon == null || localPlayer.EquippedWeapon.ScopeTexture == null)) {
            if (armsAnimSet.adsState.clip != null) {
                armsAnimComp.CrossFade(armsAnimSet.adsState.clip.name, adsCrossFadeSpeed);
            }
            if (HasWeaponAnimState(weaponAnimSet.adsState)) {
                weaponAnimComp.CrossFade(weaponAnimSet.adsState.clip.name, adsCrossFadeSpeed);
            }
        }
        else if (motor.IsSprinting && !motor.IsAirborn) {
            armsAnimComp.CrossFade(armsAnimSet.sprintState.clip.name, armsAnimSet.sprintState.crossfade);
            if (HasWeaponAnimState(weaponAnimSet.sprintState)) {
                weaponAnimComp.CrossFade(weaponAnimSet.sprintState.clip.name, weaponAnimSet.sprintState.crossfade);
                // Copying the arms' normalized time keeps the weapon's loop in phase with the
                // arms. The same is done for run and idle.
                weaponAnimComp[weaponAnimSet.sprintState.clip.name].normalizedTime = armsAnimComp[armsAnimSet.sprintState.clip.name].normalizedTime;
            }
        }
        else if (motor.IsMoving && !motor.IsAirborn) {
            armsAnimComp.CrossFade(armsAnimSet.runState.clip.name, armsAnimSet.runState.crossfade);
            if (HasWeaponAnimState(weaponAnimSet.runState)) {
                weaponAnimComp.CrossFade(weaponAnimSet.runState.clip.name, weaponAnimSet.runState.crossfade);
                weaponAnimComp[weaponAnimSet.runState.clip.name].normalizedTime = armsAnimComp[armsAnimSet.runState.clip.name].normalizedTime;
            }
        }
        else {
            armsAnimComp.CrossFade(armsAnimSet.idleState.clip.name, armsAnimSet.idleState.crossfade);
            if (HasWeaponAnimState(weaponAnimSet.idleState)) {
                weaponAnimComp.CrossFade(weaponAnimSet.idleState.clip.name, weaponAnimSet.idleState.crossfade);
                weaponAnimComp[weaponAnimSet.idleState.clip.name].normalizedTime = armsAnimComp[armsAnimSet.idleState.clip.name].normalizedTime;
            }
        }
    }

    /// <summary>
    /// Stops any reload and removes each arms clip this weapon brought in, except clips recorded at
    /// Awake. Clearing armsAnimSet makes LateUpdate, DoJump and DoLand do nothing until the next
    /// EquipWeapon.
    /// </summary>
    public void UnequipWeapon(WeaponScript weaponScript) {
        StopReload();

        LocalWeaponAnimations localWeaponAnims = weaponScript.gameObject.GetComponentInChildren<LocalWeaponAnimations>(true);
        if (localWeaponAnims != null) {
            LocalWeaponAnimations.WeaponAnimations weaponAnimations = localWeaponAnims.armsAnimations;

            Animation animationComponent = armsAnimComp;
            RemoveAnimState(animationComponent, weaponAnimations.idleState);
            RemoveAnimState(animationComponent, weaponAnimations.runState);
            RemoveAnimState(animationComponent, weaponAnimations.sprintState);
            RemoveAnimState(animationComponent, weaponAnimations.adsState);
            RemoveAnimState(animationComponent, weaponAnimations.preReloadState);
            RemoveAnimState(animationComponent, weaponAnimations.reloadState);
            RemoveAnimState(animationComponent, weaponAnimations.postReloadState);
            RemoveAnimState(animationComponent, weaponAnimations.equipState);
            RemoveAnimState(animationComponent, weaponAnimations.attackEquipState);
            foreach (LocalWeaponAnimations.WeaponAnimationState state in weaponAnimations.fireStates) {
                RemoveAnimState(animationComponent, state);
            }
            RemoveAnimState(animationComponent, weaponAnimations.adsFireState);
            RemoveAnimState(animationComponent, weaponAnimations.throwState);
            RemoveAnimState(animationComponent, weaponAnimations.jumpState);
            RemoveAnimState(animationComponent, weaponAnimations.landState);

            armsAnimSet = null;            
        }
    }

    public void EquipWeapon(WeaponScript weaponScript)
    {
        // The reload is cancelled only when a different weapon is equipped. Re-equipping the same
        // script leaves a running reload alone.
        if (currWeaponScript != weaponScript)
        {
            StopReload();
        }
        currWeaponScript = weaponScript;

        // setup up animation based on the new weapon's animation
        float shotsPerSecond = weaponScript.Settings.ShotsPerSecond.GetValue();
        float secondsToReload = weaponScript.Settings.SecondsToReload.GetValue();
        float secondsToEquip = weaponScript.Settings.SecondsToEquip.GetValue();
        float secondsToAttackEquip = weaponScript.Settings.SecondsToAttackEquip.GetValue();

        localWeaponAnims = weaponScript.gameObject.GetComponentInChildren<LocalWeaponAnimations>(true);
        armsAnimSet = localWeaponAnims.armsAnimations;
        weaponAnimSet = localWeaponAnims.weaponAnimations;
        
        // The weapon may have no Animation component. The setup loop and HasWeaponAnimState both
        // skip a null component.
        weaponAnimComp = weaponScript.gameObject.GetComponentInChildren<Animation>(true);

        if (currWeaponScript != null)
        {
            preReloadSoundClip = weaponScript.WeaponFx.preReloadSoundClip;
            reloadSoundClip    = weaponScript.WeaponFx.reloadSoundClip;
            postReloadSoundClip= weaponScript.WeaponFx.postReloadSoundClip;
            currWeaponId       = currWeaponScript.Id;
            // The first equip of an id sets its cooldown to now, so the weapon can fire at once.
            // An existing entry is kept, so a weapon switched out mid-cooldown still waits.
            if (!canFireAgainAtDictionary.ContainsKey(currWeaponId))
            {
                canFireAgainAt = Time.time;
            }
        }


        AnimationState state;
        // Applies the same state setup to the arms (index 0) and the weapon (index 1).
        // GetAnimState adds any clip the component is missing.
        var weaponAnims = new LocalWeaponAnimations.WeaponAnimations[] { armsAnimSet, weaponAnimSet };
        var animationComponents = new Animation[] { armsAnimComp, weaponAnimComp };
        for (int i = 0; i < 2; i++) {
            LocalWeaponAnimations.WeaponAnimations weaponAnimations = weaponAnims[i];
            Animation animationComponent = animationComponents[i];

            if (animationComponent == null) {
                continue;
            }

            state = GetAnimState(animationComponent, weaponAnimations.idleState);
            if (state != null) {
                // Layers used here: 1 for the looping idle, run, sprint and aim states; 2 for
                // reload, equip, fire and throw; 3 for attack-equip, jump and land.
                state.layer = 1;
                state.wrapMode = WrapMode.Loop;
            }

            state = GetAnimState(animationComponent, weaponAnimations.runState);
            if (state != null) {
                state.layer = 1;
                state.wrapMode = WrapMode.Loop;
            }

            state = GetAnimState(animationComponent, weaponAnimations.sprintState);
            if (state != null) {
                state.layer = 1;
                state.wrapMode = WrapMode.Loop;
            }

            state = GetAnimState(animationComponent, weaponAnimations.adsState);
            if (state != null) {
                state.layer = 1;
                state.wrapMode = WrapMode.ClampForever;
                if (weaponScript != null)
                {
                    // The aim cross-fade lasts the weapon's zoom time. Both passes write the same
                    // value.
                    adsCrossFadeSpeed = weaponScript.Settings.ZoomSeconds.GetValue();
                }
            }

            state = GetAnimState(animationComponent, weaponAnimations.preReloadState);
            if (state != null) {
                state.layer = 2;
                state.wrapMode = WrapMode.ClampForever;
            }

            state = GetAnimState(animationComponent, weaponAnimations.reloadState);
            if (state != null) {
                state.layer = 2;
                state.wrapMode = WrapMode.ClampForever;
                if (weaponScript != null && secondsToReload > 0) {
                    // Speed is clip length over the target time. For example, a 2 s clip with a
                    // 1.5 s reload plays at about 1.33.
                    state.speed = state.length / secondsToReload;
                }
            }

            state = GetAnimState(animationComponent, weaponAnimations.postReloadState);
            if (state != null) {
                state.layer = 2;
                state.wrapMode = WrapMode.ClampForever;
            }

            state = GetAnimState(animationComponent, weaponAnimations.equipState);
            if (state != null) {
                state.layer = 2;
                state.wrapMode = WrapMode.Once;
                if (weaponScript != null && secondsToEquip > 0) {
                    // equipSpeed is written on each pass, so the weapon's equip clip ratio wins
                    // when the weapon has one.
                    equipSpeed = state.length / secondsToEquip;
                    state.speed = equipSpeed;
                }
            }

            state = GetAnimState(animationComponent, weaponAnimations.attackEquipState);
            if (state != null) {
                state.layer = 3;
                state.wrapMode = WrapMode.Once;
                if (weaponScript != null && secondsToAttackEquip > 0) {
                    state.speed = state.length / secondsToAttackEquip;;
                }
            }

            foreach (LocalWeaponAnimations.WeaponAnimationState fireState in weaponAnimations.fireStates) {
                state = GetAnimState(animationComponent, fireState);
                if (state != null) {
                    state.layer = 2;
                    state.wrapMode = WrapMode.Once;
                    // Fire states on the arms are forced to Blend mode unless the clip sets its
                    // own mode. Weapon fire states keep theirs.
                    if (!fireState.useCustomBlendMode && i == 0) { // just for arms animation
                        state.blendMode = AnimationBlendMode.Blend;
                    }
                    if (weaponScript != null) {
                        // Speed is length times shots per second, so one shot's clip spans one
                        // fire interval. For example, a 0.5 s clip at 4 shots per second gets
                        // speed 2 and lasts 0.25 s, matching DoFire's cooldown.
                        state.speed = state.length * shotsPerSecond;
                    }
                }
            }

            state = GetAnimState(animationComponent, weaponAnimations.adsFireState);
            if (state != null) {
                state.layer = 2;
                state.wrapMode = WrapMode.Once;
                if (!weaponAnimations.adsFireState.useCustomBlendMode && i == 0) { // just for arms animation
                    state.blendMode = AnimationBlendMode.Blend;
                }
                if (weaponScript != null)
                {
                    state.speed = state.length * shotsPerSecond;
                }
            }

            state = GetAnimState(animationComponent, weaponAnimations.throwState);
            if (state != null) {
                state.layer = 2;
                state.wrapMode = WrapMode.Once;
                // Throw always plays at the clip's natural speed.
                state.speed = 1f;
            }

            state = GetAnimState(animationComponent, weaponAnimations.jumpState);
            if (state != null) {
                state.layer = 3;
                // Unlike the fire states, jump and land get Blend mode on both components.
                if (!weaponAnimations.jumpState.useCustomBlendMode) {
                    state.blendMode = AnimationBlendMode.Blend;
                }
                state.wrapMode = WrapMode.Once;
            }

            state = GetAnimState(animationComponent, weaponAnimations.landState);
            if (state != null) {
                state.layer = 3;
                if (!weaponAnimations.landState.useCustomBlendMode) {
                    state.blendMode = AnimationBlendMode.Blend;
                }
                state.wrapMode = WrapMode.Once;
            }
        }

        // Scales each camera Animation's reload clip so the camera reload also lasts
        // secondsToReload.
        if (weaponScript != null && secondsToReload > 0) {
            foreach (Animation camAnimations in cameraAnimation.components) {
                camAnimations[reloadCameraAnimState.SelectedClip.name].speed = reloadCameraAnimState.SelectedClip.length / secondsToReload;
            }
        }
    }

    public void DoJump() {
        // A jump is ignored with no weapon set, while zoomed, during the fire cooldown or during
        // any reload step.
        if (armsAnimSet == null || IsZoomed || IsFiring || ReloadState != ReloadAnimState.NotReloading) {
            return;
        }
        
        armsAnimComp.Play(armsAnimSet.jumpState.clip.name);
        if (HasWeaponAnimState(weaponAnimSet.jumpState)) {
            weaponAnimComp.Play(weaponAnimSet.jumpState.clip.name);
        }
    }

    public void DoLand() {
        if (armsAnimSet == null || IsZoomed || IsFiring || ReloadState != ReloadAnimState.NotReloading) {
            return;
        }

        armsAnimComp.Play(armsAnimSet.landState.clip.name);
        if (HasWeaponAnimState(weaponAnimSet.landState)) {
            weaponAnimComp.CrossFade(weaponAnimSet.landState.clip.name, weaponAnimSet.landState.crossfade);
        }
        else if (HasWeaponAnimState(weaponAnimSet.jumpState)) {
            weaponAnimComp.Blend(weaponAnimSet.jumpState.clip.name, 0, 0.4f);
        }
    }

    public void DoFire() {
        // Firing cancels any reload and drops every pending trigger.
        StopReload();

        // The cooldown is now plus one fire interval. For example, 10 shots per second allows the
        // next shot 0.1 s later.
        canFireAgainAt = Time.time;
        if (currWeaponScript != null)
        {
            float shotsPerSecond = currWeaponScript.Settings.ShotsPerSecond.GetValue();
            canFireAgainAt += 1f / shotsPerSecond;
        }

        if (IsZoomed && armsAnimSet.adsFireState.clip != null) {
            // Stopping before Play restarts the clip from frame zero, even if the previous shot's
            // clip is still playing.
            armsAnimComp.Stop(armsAnimSet.adsFireState.clip.name);
            armsAnimComp.Play(armsAnimSet.adsFireState.clip.name);
            AddTriggersFromAnimState(armsAnimSet.adsFireState, defaultFireTrigger);
            if (HasWeaponAnimState(weaponAnimSet.adsFireState)) {
                weaponAnimComp.CrossFade(weaponAnimSet.adsFireState.clip.name, weaponAnimSet.adsFireState.crossfade);
            }
        }
        else {
            // The integer Random.Range excludes its maximum, so the index falls in 0..Length-1.
            // The weapon reuses that index, falling back to 0 when it has fewer fire states. For
            // example, with 3 arms states, 1 weapon state and a roll of 2, the weapon uses 0.
            int rnd = UnityEngine.Random.Range(0, armsAnimSet.fireStates.Length);
            armsAnimComp.Stop(armsAnimSet.fireStates[rnd].clip.name);
            armsAnimComp.Play(armsAnimSet.fireStates[rnd].clip.name);
            AddTriggersFromAnimState(armsAnimSet.fireStates[rnd], defaultFireTrigger);
            if (weaponAnimSet.fireStates.Length <= rnd) {
                rnd = 0;
            }
            if (weaponAnimSet.fireStates.Length > 0 && HasWeaponAnimState(weaponAnimSet.fireStates[rnd])) {
                weaponAnimComp.CrossFade(weaponAnimSet.fireStates[rnd].clip.name, weaponAnimSet.fireStates[rnd].crossfade);
            }
        }
    }

    public void DoThrow() {
        StopReload();

        // Without a throw clip, the throw event is raised immediately instead of at a point in an
        // animation.
        if (armsAnimSet.throwState.clip == null) {
            // no throw anim - use event key & default cams when throw animation triggers
            localPlayer.HandleAnimationEventTriggered(LocalWeaponAnimations.EventKeyType.Throw);
        }
        else {
            armsAnimComp.CrossFade(armsAnimSet.throwState.clip.name, armsAnimSet.throwState.crossfade);
            AddTriggersFromAnimState(armsAnimSet.throwState, defaultThrowTrigger);
            if (HasWeaponAnimState(weaponAnimSet.throwState)) {
                weaponAnimComp.CrossFade(weaponAnimSet.throwState.clip.name, weaponAnimSet.throwState.crossfade);
            }
        }
    }

    /// <summary>
    /// Builds the reload as a chain of steps: an optional pre-reload, reloadIterations copies of
    /// the same reload state, and an optional post-reload. Each step adds one arms state, one
    /// weapon state or null, and one sound clip. Replacing the queues discards any reload already
    /// queued. The pre-reload and post-reload steps get no default trigger.
    /// </summary>
    public void DoReload(int reloadIterations = 1) {
        armsReloadQueue = new Queue<AnimationState>();
        weaponReloadQueue = new Queue<AnimationState>();
        soundClipReloadQueue = new Queue<AudioClip>();
        if (armsAnimSet.preReloadState.clip != null) {
            armsReloadQueue.Enqueue(armsAnimComp[armsAnimSet.preReloadState.clip.name]);
            AddTriggersFromAnimState(armsAnimSet.preReloadState);
            if (HasWeaponAnimState(weaponAnimSet.preReloadState)) {
                weaponReloadQueue.Enqueue(weaponAnimComp[weaponAnimSet.preReloadState.clip.name]);
            }
            else {
                weaponReloadQueue.Enqueue(null);
            }
            soundClipReloadQueue.Enqueue(preReloadSoundClip);
        }
        AddTriggersFromAnimState(armsAnimSet.reloadState, defaultReloadTrigger);
        for (int i = 0; i < reloadIterations; i++) {
            armsReloadQueue.Enqueue(armsAnimComp[armsAnimSet.reloadState.clip.name]);
            if (HasWeaponAnimState(weaponAnimSet.reloadState)) {
                weaponReloadQueue.Enqueue(weaponAnimComp[weaponAnimSet.reloadState.clip.name]);
            }
            else {
                weaponReloadQueue.Enqueue(null);
            }
            soundClipReloadQueue.Enqueue(reloadSoundClip);
        }
        if (armsAnimSet.postReloadState.clip != null) {
            armsReloadQueue.Enqueue(armsAnimComp[armsAnimSet.postReloadState.clip.name]);
            AddTriggersFromAnimState(armsAnimSet.postReloadState);
            if (HasWeaponAnimState(weaponAnimSet.postReloadState)) {
                weaponReloadQueue.Enqueue(weaponAnimComp[weaponAnimSet.postReloadState.clip.name]);
            }
            else
            {
                weaponReloadQueue.Enqueue(null);
            }
            soundClipReloadQueue.Enqueue(postReloadSoundClip);
        }

        // Starts the first step with a 0.2 s cross-fade. Update switches later steps instantly.
        AnimationState armsReloadState = armsReloadQueue.Peek();
        armsAnimComp.CrossFade(armsReloadState.name, 0.2f);
        AnimationState weaponReloadState = weaponReloadQueue.Peek();
        if (weaponReloadState != null) {
            weaponAnimComp.Play(weaponReloadState.name);
        }

        AudioClip firstReloadSoundClip = soundClipReloadQueue.Peek();
        if (firstReloadSoundClip != null)
        {
            SingletonBehaviour<WorldAudioManager>.Instance.PlayAudio(firstReloadSoundClip, WorldAudioManager.AudioSourceType.Reload, Camera.main.transform);
        }
    }

    public void DoEquip() {
        DoEquip(EquipType.Equip);
    }

    public void DoEquip(EquipType equipType) {
        switch (equipType) {
        case EquipType.SkipAnim:
            // do nothing
            break;
        case EquipType.AttackEquip:
            playAttackEquip();
            break;
        case EquipType.QuickEquip:
            // A quick equip never finishes before the remaining cooldown stored under the current
            // id. For example, a 0.2 s quick equip with 0.35 s of cooldown left takes 0.35 s.
            float secondsToQuickEquip = Mathf.Max(currWeaponScript.Settings.SecondsToQuickEquip.GetValue(), canFireAgainAt - Time.time);   // dont allow quick equip to fire before previous gun's next fire time
            playEquip(secondsToQuickEquip);
            break;
        case EquipType.Equip:
            playEquip(currWeaponScript.Settings.SecondsToEquip.GetValue());
            break;
        }
    }

    private void playEquip(float secondsToEquip) {
        // Speed is length divided by the duration, so the clip ends after secondsToEquip. It is
        // switched in instantly, then its weight fades to zero over the same duration.
        armsAnimComp[armsAnimSet.equipState.clip.name].speed = (armsAnimComp[armsAnimSet.equipState.clip.name].length / secondsToEquip);
        armsAnimComp.CrossFade(armsAnimSet.equipState.clip.name, 0f);
        armsAnimComp.Blend(armsAnimSet.equipState.clip.name, 0f, secondsToEquip);
        if (HasWeaponAnimState(weaponAnimSet.equipState)) {
            weaponAnimComp[weaponAnimSet.equipState.clip.name].speed = (weaponAnimComp[weaponAnimSet.equipState.clip.name].length / secondsToEquip);
            weaponAnimComp.CrossFade(weaponAnimSet.equipState.clip.name, 0f);
            weaponAnimComp.Blend(weaponAnimSet.equipState.clip.name, 0f, secondsToEquip);
        }
    }

    private void playAttackEquip() {
        // Stops every arms state so the attack equip starts alone. Its fade uses the equip state's
        // crossfade time, and it queues the default fire trigger.
        armsAnimComp.Stop();
        armsAnimComp.CrossFade(armsAnimSet.attackEquipState.clip.name, armsAnimSet.equipState.crossfade);
        AddTriggersFromAnimState(armsAnimSet.attackEquipState, defaultFireTrigger);
        if (HasWeaponAnimState(weaponAnimSet.attackEquipState)) {
            weaponAnimComp.Stop();
            weaponAnimComp.CrossFade(weaponAnimSet.attackEquipState.clip.name, 0f);
        }
    }

    /// <summary>
    /// Stops the current head step on both components, empties all three queues, and clears every
    /// pending trigger, including fire and throw triggers that have not yet fired.
    /// </summary>
    public void StopReload() {
        if (armsReloadQueue.Count > 0) {
            AnimationState armsReloadState = armsReloadQueue.Peek();
            if (armsReloadState != null) {
                armsAnimComp.Stop(armsReloadState.name);
            }
        }
        if (weaponReloadQueue.Count > 0) {
            AnimationState weaponReloadState = weaponReloadQueue.Peek();
            if (weaponReloadState != null) {
                weaponAnimComp.Stop(weaponReloadState.name);
            }
        }
        armsReloadQueue.Clear();
        weaponReloadQueue.Clear();
        soundClipReloadQueue.Clear();
        ClearTriggers();
    }

    /// <summary>
    /// Returns the component's state for the clip, adding the clip under its own name first if it
    /// is absent, and applies any custom blend mode. Returns null when no clip is set.
    /// </summary>
    private AnimationState GetAnimState(Animation animComponent, LocalWeaponAnimations.WeaponAnimationState weaponState) {
        if (weaponState.clip != null) {
            AnimationState animState = animComponent[weaponState.clip.name];
            if (animState == null) {
                animComponent.AddClip(weaponState.clip, weaponState.clip.name);
                animState = animComponent[weaponState.clip.name];
            }
            if (weaponState.useCustomBlendMode) {
                animState.blendMode = weaponState.customBlendMode;
            }
            return animState;
        }
        return null;
    }

    /// <summary>
    /// Removes the clip only if it was not on the arms at Awake and the component still holds it.
    /// </summary>
    private void RemoveAnimState(Animation animComponent, LocalWeaponAnimations.WeaponAnimationState weaponState) {
        if (weaponState.clip != null) {
            if (!StartingAnimations.Contains(weaponState.clip.name))
            {
                AnimationState animState = animComponent[weaponState.clip.name];
                if (animState != null)
                {
                    AnimationClip clip = animComponent.GetClip(weaponState.clip.name);
                    animComponent.RemoveClip(clip);
                    clip = null;
                }
            }
        }
    }

    /// <summary>
    /// True only when the weapon has an Animation component that already holds a state for this
    /// clip.
    /// </summary>
    private bool HasWeaponAnimState(LocalWeaponAnimations.WeaponAnimationState weaponState) {
        return weaponState.clip != null && weaponAnimComp != null && weaponAnimComp[weaponState.clip.name] != null;
    }

    public partial class AnimationTriggerEvent {
        /// <summary>
        /// Holds the arms clip name, the normalized-time threshold at which the event is due, and
        /// the event type.
        /// </summary>
        public AnimationTriggerEvent(string animName, float normalizedTime, LocalWeaponAnimations.EventKeyType type) {
            AnimationName = animName;
            NormalizedTime = normalizedTime;
            Type = type;
        }
    }

    /// <summary>
    /// Turns each event key's frame into normalized time as frame divided by (length times frame
    /// rate), clamped to 0..0.9. For example, a 1 s clip at 30 fps maps frame 15 to 0.5, and frame
    /// 30 is clamped to 0.9. The default trigger is added only if no key has its type, and it takes
    /// this clip's name with its own time.
    /// </summary>
    private void AddTriggersFromAnimState(LocalWeaponAnimations.WeaponAnimationState state, AnimationTriggerEvent defaultTriggerEvent = null) {
        float totalFrames = state.clip.length * state.clip.frameRate;
        bool addDefaultTrigger = (defaultTriggerEvent != null);
        foreach (LocalWeaponAnimations.EventKey key in state.EventKeys) {
            float normalizedTime = Mathf.Clamp(key.FrameNumber / totalFrames, 0f, 0.9f);
            AddTriggerAndCheckForExisting(new AnimationTriggerEvent(state.clip.name, normalizedTime, key.Type));
            if (addDefaultTrigger && defaultTriggerEvent.Type == key.Type) {
                addDefaultTrigger = false;  // don't add default event because user defined one for this type
            }
        }
        if (addDefaultTrigger) {
            AddTriggerAndCheckForExisting(new AnimationTriggerEvent(state.clip.name, defaultTriggerEvent.NormalizedTime, defaultTriggerEvent.Type));
        }
    }

    /// <summary>
    /// Before the new event is added, the newest pending trigger of the same type is fired at once.
    /// Only that one is fired; older ones of that type stay queued.
    /// </summary>
    private void AddTriggerAndCheckForExisting(AnimationTriggerEvent ev) {
        for (int i = Triggers.Count - 1; i >= 0; i--) {
            var trigger = Triggers[i];
            if (trigger.Type == ev.Type) {
                // same type, fire it off immediately so it doesn't get overrode by new state
                Trigger(trigger);
                break;
            }
        }
        Triggers.Add(ev);
    }

    private void ClearTriggers() {
        Triggers.Clear();
    }

    /// <summary>
    /// Scans from newest to oldest and fires the first trigger whose clip is playing and has passed
    /// its threshold. Triggers for clips that are not playing stay pending.
    /// </summary>
    private void CheckForTriggers() {
        for (int i = Triggers.Count - 1; i >= 0; i-- ) {
            AnimationTriggerEvent trigger = Triggers[i];
            if (armsAnimComp.IsPlaying(trigger.AnimationName)) {
                float normalizedTime = armsAnimComp[trigger.AnimationName].normalizedTime;
                if (normalizedTime >= trigger.NormalizedTime) {
                    Trigger(trigger);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// The trigger is removed before the handler runs, so it fires only once.
    /// </summary>
    private void Trigger(AnimationTriggerEvent trigger) {
        Triggers.Remove(trigger);
        localPlayer.HandleAnimationEventTriggered(trigger.Type);
    }
}
