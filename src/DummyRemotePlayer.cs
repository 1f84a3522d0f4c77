/*
 * Drives a practice target mech that dissolves in, takes bullet, explosion and melee damage, and
 * on a kill either waits to be pwned or dissolves out and rises again from below ground. Awake
 * builds silhouette and dissolve material sets and sizes the capsule. Start registers the target
 * with the session UI and begins the first dissolve-in. Update advances any timed transition,
 * tracked by endsAt, fadingIn and easingUp, by driving the dissolve slider and the sink or rise
 * height; when the transition ends it either readies the target or hides and respawns it. Bullet,
 * explosion and melee hits all go through ApplyDamage, which triggers the ragdoll, the pwn prompt
 * or a dissolve-out on a kill.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[AddComponentMenu("Valvafen/Server Objects/Players/Dummy Remote Player")]
public partial class DummyRemotePlayer : Player
{
    /// <summary>
    /// Distance the target sits below startingY when hidden; SetY clamps every height to the range
    /// from minus this value to zero.
    /// </summary>
    public const float SinkDepth = 3;

    /// <summary>
    /// Length of each dissolve in or out; UpdateY finishes its rise or sink in the first half of
    /// this time.
    /// </summary>
    public float SecondsToDissolve = 2f;

    public Color EnemySilhouetteColor = Color.red;
    /// <summary>
    /// Outline width at a silhouette scale of 1; UpdateSilhouetteScale multiplies it by the scale.
    /// </summary>
    public float EnemySilhouetteWidth = 10f;
    
    public override bool IsPwnable => IsDead && Pwnable && IsInPwnRange && !GameplayTutorialPwnPlayerTrigger.isPwning;

    // endsAt > 0 indicates a dissolve in/out is active.
    float endsAt = -1;

    // when dissolving is active, fadingIn indicates in which direction we're dissolving.
    bool? fadingIn = null;

    // if existing mechs are killed, we sink them in and don't respawn.
    // fading in will cause this to raise from the ground.
    bool shootable = true;

    // If easingUp has a value, this mech is currently rising or falling (we're not just dissolving in).
    bool? easingUp = null;

    string AccountName;
    /// <summary>
    /// Height read in Awake; SetY adds it to every computed offset.
    /// </summary>
    float startingY;

    /// <summary>
    /// AutoRespawns lets a killed, non-pwnable target return after dissolving out; a
    /// SpecificDamageAmount of -1 leaves incoming damage unchanged in ApplyDamage.
    /// </summary>
    public DummyRemotePlayer()
    {
        AutoRespawns = true;
        TakesBulletHits = true;
        SpecificDamageAmount = -1;
        IsRagdoll = true;
    }

    private void Awake()
    {
        InitMaterials();

        Buffs = new PlayerBuffsManager(this);
        SpineTransform = transform.Find("C_RobotBase/Bip01");
        PelvisTransform = transform.Find("C_RobotBase/Bip01/Bip01 Pelvis");
        HeadTransform =
            transform.Find("C_RobotBase/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 Neck1/Bip01 Head");

        // Picks the skinned mesh with the most bones as the character mesh; this is null if none
        // exist.
        CharacterMesh = GetComponentsInChildren<SkinnedMeshRenderer>().OrderByDescending(o => o.bones.Length) //convert to IOrderedEnumerable<T>
            .FirstOrDefault();

        anim = transform.GetChild(0).GetComponent<Animation>();
        // The default clip of the first child's Animation becomes AnimationToPlay when none is
        // assigned, and RiseFromGround plays it after a kill.
        if (AnimationToPlay == null)
        {
            AnimationToPlay = anim.clip;
        }

        FullHealth = 100;
        // Recorded before any sinking, so the heights SetY computes are relative to the placed
        // position.
        startingY = transform.position.y;

        // This also fills colliders, which EnabledColliders iterates, so it must run before any
        // dissolve completes.
        UpdateCapsule();
    }

    private void Start()
    {        
        if (NameplatePrefix == Twitch.LocStrings.NONE)
        {
            AccountName = NameplateName;
        }
        else
        {
            AccountName = $"{LocDataManager.GetString(NameplatePrefix)}{NameplateName}";
        }

        // Uses the Unity instance ID, which is unique among live objects, as the server id.
        ServerId = gameObject.GetInstanceID();

        SessionUIRoot.Instance.OnPlayerAdded(this);

        SetHealth(FullHealth);

        // Starts animated with the ragdoll bodies kinematic, then fades in from fully dissolved.
        EnableRagdoll(false);

        StartDissolveIn();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        SessionUIRoot.Instance.OnPlayerRemoved(this);
    }

    public void UpdateCapsule()
    {
        // Capsule sizes come from the global game settings and stay as authored while those are
        // not loaded.
        if (Twitch.GlobalGameData.Data != null)
        {
            var col = GetComponent<Collider>() as CapsuleCollider;
            col.radius = Twitch.GlobalGameData.Data.GameSettings.Player.CapsuleRadius;
            col.height = Twitch.GlobalGameData.Data.GameSettings.Player.CapsuleHeight;
            col.center = new Vector3(0, Twitch.GlobalGameData.Data.GameSettings.Player.CapsuleYOffset, 0);
        }

        // Includes inactive children, so the ragdoll bone colliders are toggled as well.
        colliders = GetComponentsInChildren<Collider>(true);
    }

    private void Update()
    {
        // -1 means idle; StartDissolveIn and StartDissolveOut set a future end time.
        if (endsAt > -1)
        {
            // Runs before the completion check, so the last frame writes the clamped final slider
            // value (0 after fading in, 1 after fading out) and the final height.
            UpdateDissolveMaterials();

            UpdateY();

            if (Time.time >= endsAt)
            {
                // transition complete.
                endsAt = -1;

                // A completed sink (easingUp false) returns the body to animated mode before the
                // next rise.
                if (easingUp.HasValue && !easingUp.Value)
                {
                    EnableRagdoll(false);
                }

                // Cleared before the fadingIn branch because ResetAndStartFromBelowGround sets
                // easingUp to true again for the new rise; clearing it afterwards would cancel
                // that rise.
                easingUp = null;

                if (fadingIn.HasValue)
                {
                    if (fadingIn.Value)
                    {
                        SetReady();
                    }
                    else
                    {
                        EnabledColliders(false);

                        // A target hidden with SetShootable(false) stays down; a killed one comes
                        // back playing AnimationToPlay.
                        if (AutoRespawns && shootable)
                        {
                            ResetAndStartFromBelowGround(true);
                        }
                    }
                }
            }
        }
    }

    void EnabledColliders(bool enable)
    {
        for (var i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = enable;
        }
    }

    /// <summary>
    /// Directly determines whether this mech rises out of the ground.
    /// If set to non-shootable the mech will sink into the ground.
    /// For testing range purposes.
    /// </summary>
    public void SetShootable(bool shootable)
    {
        // Stored first because IsDead reads it, and Update's completion respawns only while it is
        // true.
        this.shootable = shootable;
        if (this.shootable)
        {
            ResetAndStartFromBelowGround(false);
        }
        else
        {
            HideBelowGround();
        }
    }

    private void HideBelowGround()
    {
        Disable();
        // A dissolve out is started so Update sinks the target while it fades away.
        easingUp = false;
        StartDissolveOut();
    }

    /// <summary>
    /// Hides the target, drops it to the lowest height, restores full health and starts the rise;
    /// playAnim chooses between AnimationToPlay and Idle.
    /// </summary>
    private void ResetAndStartFromBelowGround(bool playAnim)
    {
        Disable();
        SetY(-SinkDepth);
        SetHealth(FullHealth);
        RiseFromGround(playAnim);
    }

    private void RiseFromGround(bool playAnim)
    {
        easingUp = true;
        anim.Stop();
        if (playAnim && AnimationToPlay != null)
        {
            anim.Play(AnimationToPlay.name);
        }
        else
        {
            anim.Play("Idle");
        }
        StartDissolveIn();
    }

    /// <summary>
    /// UpdateDissolveMaterials then drives the slider from 0 to 1; when easingUp is not set, as
    /// after a kill, the target dissolves in place without sinking.
    /// </summary>
    private void StartDissolveOut()
    {
        skinnedRenderer.sharedMaterials = dissolvingMaterials.ToArray();
        fadingIn = false;
        endsAt = Time.time + SecondsToDissolve;
    }

    /// <summary>
    /// The fade-in drives the slider from 1 to 0, and the ragdoll is turned off so the rising body
    /// animates.
    /// </summary>
    private void StartDissolveIn()
    {
        skinnedRenderer.sharedMaterials = dissolvingMaterials.ToArray();
        isVisible = true; // give it another chance!
        EnableRagdoll(false);
        fadingIn = true;
        endsAt = Time.time + SecondsToDissolve;
    }

    private void Disable()
    {
        // Clears any pwn prompt for this target and turns off its colliders so it cannot be hit
        // while hidden.
        SessionUIRoot.Instance.OnPlayerPwnState(this, false, -1);
        EnabledColliders(false);
    }

    private void Enable()
    {
        GetComponent<Collider>().enabled = true;        
    }

    private void SetReady()
    {
        // Runs when a fade-in completes: restores the silhouette materials, makes the target
        // hittable and resets its health.
        skinnedRenderer.sharedMaterials = silhouetteMaterials.ToArray();
        UpdateSilhouetteScale(silhoutteScale, true); // force overwrite in this new materials instance        
        EnabledColliders(true);
        fadingIn = null;
        SetHealth(FullHealth);
    }

    public void EnableRagdoll(bool enable)
    {
        IsRagdoll = enable;

        // Also activates or deactivates the bone hierarchy under Bip01 to match the ragdoll state.
        EnableChildren(IsRagdoll);

        if (IsRagdoll)
        {
            anim.Stop();
            anim.enabled = false;
            // ReSharper disable once PossiblyMistakenUseOfParamsMethod
            Rigidbody[] rigidbodies = GetComponentsInChildren<Rigidbody>(true);

            foreach (Rigidbody rigidbody in rigidbodies)
            {
                //enable back all the physics
                rigidbody.isKinematic = false;
                rigidbody.useGravity = true;
                // Bodies start falling from rest rather than carrying leftover motion.
                rigidbody.velocity = Vector3.zero;
                
                if (rigidbody.GetComponent<Collider>() != null)
                {
                    rigidbody.GetComponent<Collider>().enabled = true;                    
                }
            }
        }
        else
        {
            anim.enabled = true;
            // ReSharper disable once PossiblyMistakenUseOfParamsMethod
            Rigidbody[] rigidbodies = GetComponentsInChildren<Rigidbody>(true);

            foreach (Rigidbody rigidbody in rigidbodies)
            {
                rigidbody.isKinematic = true;
                rigidbody.useGravity = false;

                //disable the triggers those are not needed anymore
                if (rigidbody.GetComponent<Collider>() != null)
                {
                    rigidbody.GetComponent<Collider>().enabled = false;
                }
            }
        }
    }

    public void EnableChildren(bool en)
    {
        // Find returns null if Bip01 is absent, so this line throws in that case.
        GameObject characterBase = transform.Find("C_RobotBase/Bip01").gameObject;

        RecursivelyEnableChildren(characterBase, en);
    }

    private void RecursivelyEnableChildren(GameObject obj, bool en)
    {
        // The weapon bone and any buff effect object are skipped together with their whole
        // subtree, so their active state is left unchanged.
        if (obj.name == "Bip01 Weapon1")
        {
            return;
        }

        if (obj.GetComponent<PlayerBuffEffectBase>() != null)
        {
            return;
        }

        obj.SetActive(en);
        for (int i = 0; i < obj.transform.childCount; ++i)
        {
            RecursivelyEnableChildren(obj.transform.GetChild(i).gameObject, en);
        }
    }

    public override bool CanBeHitByBullet()
    {
        // A target that requires aiming down sights ignores the local player's shots unless that
        // player is zoomed.
        if (RequiresADS && !LocalPlayer.Instance.IsZooming)
        {
            return false;
        }

        return !IsDead && TakesBulletHits;
    }

    public override void HitByBullet(Vector3 pos, int damage, Twitch.WeaponFireFlags flags = Twitch.WeaponFireFlags.None,
        ZALDATEC.ILivingEntity attacker = null, string weaponid = "")
    {
        // Range statistics and hit text apply only when a gun range manager exists; a headshot
        // takes precedence over a nutshot when both flags are set.
        if (GunRangeManager.Instance != null)
        {
            PopcornText.RegisterHit(pos, damage);

            if ((flags & Twitch.WeaponFireFlags.Headshot) > 0)
            {
                GunRangeManager.Instance.RecordShot(GunRangeManager.GunRangeShotFiredHit.PlayerHead, damage, this);
            }
            else if ((flags & Twitch.WeaponFireFlags.Nutshot) > 0)
            {
                GunRangeManager.Instance.RecordShot(GunRangeManager.GunRangeShotFiredHit.PlayerNuts, damage, this);
            }
            else
            {
                GunRangeManager.Instance.RecordShot(GunRangeManager.GunRangeShotFiredHit.Player, damage, this);
            }
        }

        ApplyDamage(damage, flags);
    }

    public override bool CanBeHitByExplosion()
    {
        return !IsDead && TakesExplosionHits;
    }

    public override void HitByExplosion(int damage, ZALDATEC.ILivingEntity attacker = null, string weaponid = "")
    {
        ApplyDamage(damage);
    }

    public override bool CanBeHitByMelee()
    {
        return !IsDead && TakesMeleeHits;
    }

    public override void HitByMelee(int damage, Twitch.WeaponFireFlags flags = Twitch.WeaponFireFlags.None,
        ZALDATEC.ILivingEntity attacker = null, string weaponid = "")
    {
        ApplyDamage(damage, flags);
    }

    private void ApplyDamage(int damage, Twitch.WeaponFireFlags flags = Twitch.WeaponFireFlags.None)
    {
        // A target already at zero health ignores further hits, so a kill is reported only once.
        if (Health == 0)
        {
            return;
        }

        // A positive SpecificDamageAmount replaces the damage of every hit; with 25, any four hits
        // kill a 100-health target.
        if (SpecificDamageAmount > 0)
        {
            damage = SpecificDamageAmount;
        }

        // Health is floored at 0; 30 health taking 50 becomes 0, while the full 50 is still passed
        // to DisplayDamageInflicted.
        SetHealth(Mathf.Max(0, Health - damage));

        Twitch.DamageFlags damageFlags = 0;

        if ((flags & Twitch.WeaponFireFlags.Headshot) > 0)
        {
            damageFlags |= Twitch.DamageFlags.Headshot;
        }

        if ((flags & Twitch.WeaponFireFlags.Nutshot) > 0)
        {
            damageFlags |= Twitch.DamageFlags.Nutshot;
        }

        if ((flags & Twitch.WeaponFireFlags.Melee) > 0)
        {
            damageFlags |= Twitch.DamageFlags.Melee;
        }

        if (Health == 0)
        {
            damageFlags |= Twitch.DamageFlags.Kill;

            // On a kill the body goes limp; a pwnable target then waits with a pwn prompt, and any
            // other target dissolves out and respawns through Update.
            EnableRagdoll(true);

            if (Pwnable)
            {
                SessionUIRoot.Instance.OnPlayerPwnState(this, true, -1f); // no name until they wake up (eg waitforactive)            
            }
            else
            {
                StartDissolveOut();
            }

            if (GunRangeManager.Instance != null)
            {
                GunRangeManager.Instance.TargetKilled(this);
            }
        }

        LocalPlayer.Instance.DisplayDamageInflicted(this, damage, damageFlags);
    }

    private void InitMaterials()
    {
        // Materials are built from the first skinned renderer found, which may differ from the
        // CharacterMesh chosen in Awake.
        skinnedRenderer = gameObject.GetComponentInChildren<SkinnedMeshRenderer>(true);

        Material[] originalMaterials = skinnedRenderer.sharedMaterials;
        var silhouettedMaterials = new List<Material>();
        var dissolvingMaterials = new List<Material>();

        for (int i = 0; i < originalMaterials.Length; i++)
        {
            Material materialToEffect = originalMaterials[i];
            Material dissolveAndSilhouetteEffect;

            dissolveAndSilhouetteEffect = MaterialUtilities.MergeMaterial(
                GlobalResources.GetGlobalResources().Materials.CharacterWithSilhouette, materialToEffect);
            silhouettedMaterials.Add(dissolveAndSilhouetteEffect);
            MaterialsToDestroy.Add(dissolveAndSilhouetteEffect);

            // Every original material gets a silhouette variant, but only materials whose shader
            // name ends in /Character get a dissolve variant, so the dissolve set can be shorter.
            if (materialToEffect.shader.name.EndsWith("/Character"))
            {
                var dissolveEffect =
                    MaterialUtilities.MergeMaterial(GlobalResources.GetGlobalResources().Materials.DissolveEffect,
                        materialToEffect);
                // Starts fully dissolved, so the first fade-in begins invisible.
                dissolveEffect.SetFloat("_DissolveSlider", 1);

                MaterialsToDestroy.Add(dissolveEffect);
                dissolvingMaterials.Add(dissolveEffect);
            }
        }

        this.silhouetteMaterials = silhouettedMaterials.ToArray();
        this.dissolvingMaterials = dissolvingMaterials.ToArray();
    }

    private void UpdateY()
    {
        if (easingUp.HasValue)
        {
            // With SecondsToDissolve 2 and 0.5 s elapsed, t is 0.5 and y is -1.5, so both rising
            // and sinking give -1.5; from 1 s on, a rise holds 0 and a sink holds -3.
            var timeInDissolving = SecondsToDissolve - Mathf.Max(endsAt - Time.time, 0);

            var t = Mathf.Clamp(timeInDissolving / (.5f * SecondsToDissolve), 0f, 1f);
            var y = -SinkDepth + (t * SinkDepth);
            // A sink mirrors the curve: -SinkDepth - y runs from 0 down to -SinkDepth as y grows.
            SetY(easingUp.Value ? y : -SinkDepth - y);
        }
    }

    private void SetY(float y)
    {
        // Clamped to the range from -SinkDepth to 0, then offset by startingY, and only the local
        // y is changed.
        transform.SetLocalPosition(y: Mathf.Clamp(y, -SinkDepth, 0) + startingY);
    }

    private void SetHealth(int health)
    {
        // Every health change goes through here, so the session UI stays in step.
        Health = health;
        SessionUIRoot.Instance.OnPlayerUpdateHealth(this);
    }

    private void UpdateDissolveMaterials()
    {
        if (!fadingIn.HasValue)
        {
            return;
        }

        // Uses the same elapsed time as UpdateY but spreads it over the full length; 0.5 s into a
        // 2 s fade gives 0.25, which becomes 0.75 when fading in.
        var timeInDissolving = SecondsToDissolve - Mathf.Max(endsAt - Time.time, 0);
        var dissolveAmount = Mathf.Clamp01(timeInDissolving / SecondsToDissolve);

        if (fadingIn.Value)
        {
            dissolveAmount = 1 - dissolveAmount;
        }

        SetDissolveAmount(dissolveAmount);
    }

    private void SetDissolveAmount(float dissolveAmount)
    {
        foreach (var dissolvingMaterial in dissolvingMaterials)
        {
            dissolvingMaterial.SetFloat("_DissolveSlider", dissolveAmount);
        }
    }

    // We have to sink in gradually. We don't "respawn" with a flash.
    public override bool IsDead
    {
        // A non-shootable target counts as dead even at full health, so it cannot be hit; setting
        // the value to false has no effect.
        get => Health <= 0 || !shootable;
        set
        {
            if (value)
            {
                Health = 0;
            }
        }
    }

    public override Twitch.Math.Sphere GetHeadshotSphere()
    {
        Twitch.Math.Sphere twitchSphere = new Twitch.Math.Sphere();
        twitchSphere.Radius = Twitch.GlobalGameData.Data.GameSettings.Player.HeadSphereRadius;

        // The head sphere is shifted against the head parent's right axis by HeadSphereYOffset;
        // this assumes the global game data is loaded.
        var newCenter = HeadTransform.position - HeadTransform.parent.right * Twitch.GlobalGameData.Data.GameSettings.Player.HeadSphereYOffset;
        twitchSphere.Center = newCenter.ToTwitchVector();

        return twitchSphere;
    }

    public override Twitch.Math.Sphere GetNutshotSphere()
    {
        Twitch.Math.Sphere twitchSphere = new Twitch.Math.Sphere()
        {
            Radius = Twitch.GlobalGameData.Data.GameSettings.Player.NutSphereRadius,
            Center = PelvisTransform.position.ToTwitchVector()
        };

        return twitchSphere;
    }

    public override void UpdateSilhouetteScale(float percent)
    {
        UpdateSilhouetteScale(percent, false);
    }

    private void UpdateSilhouetteScale(float percent, bool force)
    {
        // Skips unchanged scales unless forced; with a width of 10, a percent of 0.5 gives an
        // outline width of 5.
        if (silhoutteScale == percent && !force)
        {
            return;
        }

        var silhouetteColor = EnemySilhouetteColor;
        var scaledWidth = EnemySilhouetteWidth * percent;

        if (percent == 0) // locally owned players need cent == 0 at least, so they fade completely away.
        {
            silhouetteColor = Color.clear;
            scaledWidth = 0f;
        }

        foreach (var silhouetteMaterial in silhouetteMaterials)
        {
            silhouetteMaterial.SetColor("_SilhoutteTopColor", silhouetteColor);
            silhouetteMaterial.SetFloat("_SilhoutteWidth", scaledWidth);
        }

        // Stored last, so the early return compares against the value actually applied.
        silhoutteScale = percent;
    }
}
