/*
 * Applies shader changes kept in four trigger lists in response to weapon events from
 * WeaponScript. OnWeaponRebuilt initialises every list and OnFire applies the fire list. OnUpdate
 * turns changes in the reloading flag into reload-began and reload-finished events, then runs each
 * update trigger whose condition matches the ammo and reload state. Enabled gates all of it.
 */
using System.Reflection.Emit;
using UnityEngine;

[AddComponentMenu("Valvafen/Server Objects/Weapons/Weapon Shader Trigger")]
public partial class WeaponShaderTrigger : MonoBehaviour, IWeaponEffectTrigger
{
    public void OnWeaponRebuilt(bool equipped) {
      foreach (InternalWeaponShaderEventTrigger trigger in OnFireTriggers) {
          trigger.Init(this);
      }
      foreach (InternalWeaponShaderEventTrigger trigger in OnReloadBeganTriggers) {
          trigger.Init(this);
      }
      foreach (InternalWeaponShaderEventTrigger trigger in OnReloadFinishedTriggers) {
          trigger.Init(this);
      }


      foreach (InternalWeaponShaderUpdateTrigger trigger in OnUpdateTickTriggers) {
          trigger.Init(this);
      }
    }

    public void OnFire() {
        if (!Enabled) {
          return;
        }
        foreach (InternalWeaponShaderEventTrigger item in this.OnFireTriggers) {
            item.Apply(this);
        }
    }

    private void OnReloadBegan() {
        if (!Enabled) {
          return;
        }
        foreach (InternalWeaponShaderEventTrigger item in this.OnReloadBeganTriggers) {
            item.Apply(this);
        }
    }

    private void OnReloadFinished() {
        if (!Enabled) {
          return;
        }
        foreach (InternalWeaponShaderEventTrigger item in this.OnReloadFinishedTriggers) {
            item.Apply(this);
        }
    }

    public void OnUpdate(bool hasAmmo, bool isReloading) {
      if (!Enabled) {
        return;
      }
      // Acts only on changes: began runs on the step reloading turns true, finished on the step it
      // turns false. Because the Enabled check returns first, wasReloading is not updated while
      // disabled, so the first step after re-enabling compares against the older value.
      if (isReloading && !wasReloading) {
        OnReloadBegan();
      } else if (!isReloading && wasReloading) {
        OnReloadFinished();
      }

      wasReloading = isReloading;

      foreach (InternalWeaponShaderUpdateTrigger item in this.OnUpdateTickTriggers) {
        // Each update trigger runs at most once per step, depending on its UpdateType; unlisted
        // types are ignored.
        switch (item.UpdateType)
        {
          case InternalWeaponShaderUpdateTriggerTypes.AlwaysUpdate:
            item.Apply(this);
            break;
          case InternalWeaponShaderUpdateTriggerTypes.OnlyIfHasAmmo:
            if (hasAmmo){
              item.Apply(this);
            }
            break;
          case InternalWeaponShaderUpdateTriggerTypes.OnlyIfOutOfAmmo:
            if (!hasAmmo) {
              item.Apply(this);
            }
            break;
          case InternalWeaponShaderUpdateTriggerTypes.OnlyIfReloading:
            if (isReloading){
              item.Apply(this);
            }
            break;
          case InternalWeaponShaderUpdateTriggerTypes.OnlyIfNotReloading:
            if (!isReloading) {
              item.Apply(this);
            }
            break;
          default:
          break;
        }
      }
    }

    public void OnWeaponEquipped(bool equipped) {

    }
}
