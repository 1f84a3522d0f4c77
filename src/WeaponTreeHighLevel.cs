/*
 * Top-level weapon tree view that exposes five selection and refresh signals for others to listen
 * to. The constructor creates them, so listeners can be attached before Start runs.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.Profile;

public partial class WeaponTreeHighLevel : BaseView
{
  public Signal<string> WeaponSelectedSignal;
  public Signal<string> PremiumWeaponSelectedSignal;
  public Signal RefreshSignal;
  public Signal<string> GrenadeSelectedSignal;
  public Signal<string> MeleeSelectedSignal;

  public WeaponTreeHighLevel()
  {
    WeaponSelectedSignal = new Signal<string>();
    PremiumWeaponSelectedSignal = new Signal<string>();
    RefreshSignal = new Signal();
    GrenadeSelectedSignal = new Signal<string>();
    MeleeSelectedSignal = new Signal<string>();
  }

  protected override void Start()
  {
    base.Start();
  }

  void HandleDrag(GameObject go, Vector2 delta)
  {
    // Moves the view by the drag delta in x and y and keeps z unchanged.
    Vector3 localPos = transform.localPosition;
    transform.localPosition = new Vector3(localPos.x + delta.x, localPos.y + delta.y, localPos.z);
  }
}
