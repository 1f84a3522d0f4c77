/*
 * Switches the local player's camera post-process set while the main camera is inside a unit cube
 * given by this object's transform, and back to "Default" when it leaves. The cameraInBox flag
 * remembers the last state, so SetActiveEffects runs only on the frame the camera crosses the
 * boundary, not every frame.
 */
using UnityEngine;

[AddComponentMenu("Valvafen/Props/Camera FX Box")]
public partial class CameraFXBox : MonoBehaviour
{
    public void Start()
    {
    }

    public void OnDrawGizmosSelected()
    {
        // Drawing in local space makes the unit cube at the origin match exactly the box that
        // Update tests against, including rotation and scale.
        Gizmos.matrix = transform.localToWorldMatrix;

        if (FillColor.a > 0.0)
        {
            Gizmos.color = FillColor;
            Gizmos.DrawCube(Vector3.zero, Vector3.one);
        }

        if (WireColor.a > 0.0)
        {
            Gizmos.color = WireColor;
            Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
        }
    }

    public void Update()
    {
        if (Camera.main == null)
        {
            return;
        }

        // Converting the camera into local space turns the oriented, scaled box into the cube from
        // -0.5 to 0.5 on each axis; with a box scaled 4 on x, world offsets up to 2 along its x
        // count as inside.
        Vector3 localPosition = transform.InverseTransformPoint(Camera.main.transform.position);

        if (localPosition.x >= -0.5f && localPosition.x <= 0.5 &&
            localPosition.y >= -0.5f && localPosition.y <= 0.5 &&
            localPosition.z >= -0.5f && localPosition.z <= 0.5)
        {
            if (!cameraInBox)
            {
                cameraInBox = true;

                // The flag flips even when no LocalPlayer exists, so in that case the effect set
                // is not applied until the camera leaves and enters again.
                if (LocalPlayer.Instance)
                {
                    LocalPlayer.Instance.CameraPostProcess.SetActiveEffects(PostProcessSetName);
                }
            }
        }
        else
        {
            if (cameraInBox)
            {
                cameraInBox = false;
                if (LocalPlayer.Instance)
                {
                    LocalPlayer.Instance.CameraPostProcess.SetActiveEffects("Default");
                }
            }
        }
    }
}
