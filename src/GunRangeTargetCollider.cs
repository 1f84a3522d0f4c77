using ZALDATEC;
using Twitch;
using UnityEngine;

/// <summary>
///     Target colliders determine where a player can hit on a gun range target.
///     Sends events out to the singleton manager to record statistics.
/// </summary>
[RequireComponent(typeof(Collider))]
public class GunRangeTargetCollider : MonoBehaviour, IShootableObject
{
  public Vector3 Offset;

  public DummyRemotePlayer player { get; private set; }

  private void Start()
  {
    player = GetComponent<DummyRemotePlayer>();
  }

  public bool CanBeHitByBullet()
  {
    // A collider on a dummy player is hit through the player instead. Only plain targets score
    // here.
    return player == null;
  }

  public void HitByBullet(
    Vector3 impactPos,
    int damage,
    WeaponFireFlags flags = WeaponFireFlags.None,
    ILivingEntity attacker = null,
    string weaponid = "")
  {
    if (player == null)
    {
      // Flattening the impact onto the target's plane leaves only the radial distance from the
      // centre.
      impactPos.z = transform.position.z;
      var diff = (impactPos - transform.position).magnitude;
      diff = Mathf.Max(0f, diff - 0.05f); //Allow for a little tolerance around the target
      // For example, with scale 1 a hit 0.3 from the centre scores (0.25/0.5) → 50 points, and
      // hits at the edge or beyond score 0.
      var unitScore = diff / (0.5f * transform.localScale.x);
      var userScore = Mathf.Clamp01(1f - unitScore);

      GunRangeManager.Instance.RecordShot(GunRangeManager.GunRangeShotFiredHit.Target, (int) (userScore * 100));
    }
  }

  public bool CanBeHitByExplosion()
  {
    return false;
  }

  public void HitByExplosion(
    int damage,
    ILivingEntity attacker = null,
    string weaponid = "") { }

  public bool CanBeHitByMelee()
  {
    return false;
  }

  public void HitByMelee(
    int damage,
    WeaponFireFlags flags = WeaponFireFlags.None,
    ILivingEntity attacker = null,
    string weaponid = "") { }

  //Return early, point the camera in this direction *frame-freq*
  public void Targeted()
  {
    if (GunRangeManager.Instance == null) return;

    // A dead dummy no longer draws the camera toward itself.
    if (player == null || !player.IsDead) GunRangeManager.Instance.PointAtTarget(this);
  }

  public bool CanReceiveDecals()
  {
    return player == null;
  }
}
