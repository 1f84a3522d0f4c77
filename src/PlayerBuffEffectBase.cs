/*
 * Base for player buff visuals: it stores the manager passed to Init, carries a reference count
 * the manager maintains, and offers empty enable and disable hooks for subclasses.
 */
using UnityEngine;

public partial class PlayerBuffEffectBase : MonoBehaviour
{
    public int ReferenceCount { get; set; }

    public void Awake()
    {
    }

    public virtual void Init(PlayerBuffEffectManager manager)
    {
        this.manager = manager;
    }

    public virtual void EnableEffect()
    {
    }

    public virtual void DisableEffect()
    {
    }
}
