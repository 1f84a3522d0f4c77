/*
 * Collects buff effect components from its direct children, starts them all disabled, and switches
 * them by effect code with reference counting, so overlapping buffs of the same kind keep the
 * visual until the last one ends. One Init overload records which kind of player owns this manager
 * and passes the manager to every effect.
 */
using System.Collections.Generic;
using UnityEngine;
using Twitch;

public partial class PlayerBuffEffectManager : MonoBehaviour
{
    public void Awake()
    {
        // Only direct children are searched, and a child with no effect component is deactivated
        // along with its whole hierarchy.
        for (int childIndex = 0; childIndex < transform.childCount; childIndex++)
        {
            PlayerBuffEffectBase[] childEffects = transform.GetChild(childIndex).GetComponents<PlayerBuffEffectBase>();
            if (childEffects.Length > 0)
            {
                Effects.AddRange(childEffects);
            }
            else
            {
                transform.GetChild(childIndex).gameObject.SetActiveRecursively(false);
            }
        }

        foreach (PlayerBuffEffectBase effect in Effects)
        {
            effect.DisableEffect();
        }
    }

    public void Init(RemotePlayer remotePlayer)
    {
        this.remotePlayer = remotePlayer;

        foreach (PlayerBuffEffectBase effect in Effects)
        {
            effect.Init(this);
        }
    }

    public void Init(LocalPlayer localPlayer)
    {
        this.localPlayer = localPlayer;

        foreach (PlayerBuffEffectBase effect in Effects)
        {
            effect.Init(this);
        }
    }

    public void Init(LocalBotPlayer localBotPlayer)
    {
        this.localBotPlayer = localBotPlayer;

        foreach (PlayerBuffEffectBase effect in Effects)
        {
            effect.Init(this);
        }
    }

    public void AddEffectReference(BuffVisualEffects buffVisualEffect)
    {
        // Remote players show every matching effect, while local and bot players show only effects
        // marked ApplyToLocalPlayer. Two adds give a count of 2, one remove leaves 1 with the
        // effect still on, and the second remove disables it.
        bool isRemotPlayer = remotePlayer != null;
        foreach (PlayerBuffEffectBase effect in Effects)
        {
            if (effect.EffectCode == buffVisualEffect)
            {
                if (isRemotPlayer || effect.ApplyToLocalPlayer)
                {
                    effect.ReferenceCount++;
                    // EnableEffect runs on every add, not just the first, so effects must tolerate
                    // being enabled while already on.
                    effect.EnableEffect();
                }
            }
        }

    
    }

    public void RemoveEffectReference(BuffVisualEffects buffVisualEffect)
    {
        bool isRemotPlayer = remotePlayer != null;
        foreach (PlayerBuffEffectBase effect in Effects)
        {
            if (effect.EffectCode == buffVisualEffect)
            {
                if (isRemotPlayer || effect.ApplyToLocalPlayer)
                {
                    effect.ReferenceCount--;
                    // Clamping to zero means an unmatched removal leaves the count at zero rather
                    // than negative, so the next add turns the effect back on.
                    if (effect.ReferenceCount <= 0)
                    {
                        effect.ReferenceCount = 0;
                        effect.DisableEffect();
                    }
                }
            }
        }

        
    }

    /// <summary>
    /// Reference counts are left unchanged here, so a later add starts from the old count.
    /// </summary>
    public void DisableAllEffects()
    {
        foreach (PlayerBuffEffectBase effect in Effects)
        {
            effect.DisableEffect();
        }
    }

    /// <summary>
    /// Re-runs EnableEffect on effects whose GameObject is active, letting material effects rebuild
    /// their merged materials, for example once a loading mesh is ready.
    /// </summary>
    public void UpdateMaterialEffects()
    {
        foreach (PlayerBuffEffectBase effect in Effects)
        {
            if (effect.gameObject.activeSelf)
            {
                effect.EnableEffect();
            }
        }
    }
}
