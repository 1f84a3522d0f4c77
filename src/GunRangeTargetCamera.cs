using UnityEngine;

/// <summary>
///     Each target camera in the gun range act as drawing surfaces for the target box and the glowline, determining
///     where they are at any moment.
/// </summary>
[RequireComponent(typeof(Camera))]
public partial class GunRangeTargetCamera : MonoBehaviour
{
  // Use this for initialization
  private void Start()
  {
    GetComponent<Camera>().aspect = 1f;
    PointAtDefault();
  }

  // Update is called once per frame
  private void Update()
  {
    // Eases a tenth of the remaining distance per frame, the same way as the target slider.
    transform.localPosition += 0.1f * (endPosition - transform.localPosition);
  }

  public void PointAtDefault(bool instant = true)
  {
    PointAt(DefaultTarget, instant);
  }

  public void PointAt(GunRangeTargetCollider obj = null, bool instant = false)
  {
    // The end position is relative to the parent, because it is applied as localPosition.
    endPosition = obj.transform.position + obj.Offset - transform.parent.position;
    if (instant) transform.localPosition = endPosition;
  }

  /// <summary>
  /// Popcorn text is turned toward this camera before it renders, then turned back afterwards for
  /// the main camera.
  /// </summary>
  private void OnPreCull()
  {
    //Make all debug draws (three-d popcorn) face the gun range overhead camera and the stuff drawn on it
    foreach (var popcornText in PopcornText.queue)
      if (popcornText != null && popcornText.enabled)
        popcornText.FaceCamera(GetComponent<Camera>());
  }

  private void OnPostRender()
  {
    //Make all debug draws (three-d popcorn) face the main camera again
    if (Camera.main == null) return;

    foreach (var popcornText in PopcornText.queue)
      if (popcornText != null && popcornText.enabled)
        popcornText.FaceCamera(Camera.main);
  }
}
