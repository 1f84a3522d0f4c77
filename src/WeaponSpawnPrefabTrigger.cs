/*
 * Spawns prefabs through three trigger lists when WeaponScript reports a shot or a reload starting
 * or ending. OnUpdate watches the reloading flag and runs the began or finished list when it
 * changes.
 */
using System.Reflection.Emit;
using UnityEngine;

[AddComponentMenu("Valvafen/Server Objects/Weapons/Weapon Spawn Prefab Trigger")]
public partial class WeaponSpawnPrefabTrigger : MonoBehaviour, IWeaponEffectTrigger
{
    public void OnWeaponRebuilt(bool equipped) {
      foreach (InternalWeaponPrefabTrigger trigger in OnFireTriggers) {
          trigger.Init(this);
      }
      foreach (InternalWeaponPrefabTrigger trigger in OnReloadBeganTriggers) {
          trigger.Init(this);
      }
      foreach (InternalWeaponPrefabTrigger trigger in OnReloadFinishedTriggers) {
          trigger.Init(this);
      }
    }

    public void OnFire() {
        
      if (!Enabled) {
        return;
      }
      foreach (InternalWeaponPrefabTrigger item in this.OnFireTriggers) {
          item.Apply();
      }
    }

    private void OnReloadBegan() {
      if (!Enabled) {
        return;
      }
        foreach (InternalWeaponPrefabTrigger item in this.OnReloadBeganTriggers) {
            item.Apply();
        }
    }

    private void OnReloadFinished() {
      if (!Enabled) {
        return;
      }
        foreach (InternalWeaponPrefabTrigger item in this.OnReloadFinishedTriggers) {
            item.Apply();
        }
    }

    public void OnUpdate(bool hasAmmo, bool isReloading) {
      // Has no Enabled check, unlike the handlers, so reload changes are tracked even while
      // disabled and each handler decides whether to apply.
      if (isReloading && !wasReloading) {
        OnReloadBegan();
      } else if (!isReloading && wasReloading) {
        OnReloadFinished();
      }

      wasReloading = isReloading;
    }

    public void OnWeaponEquipped(bool equipped) {

    }
}
