using System;
using UnityEngine;

[AddComponentMenu("Valvafen/Server Objects/Layout/Spectator Camera Mount")]
public partial class SpectatorCameraMount : MonoBehaviour {
    public void Awake() {
        // A camera component on the mount object is removed at once, so only the spectator camera
        // renders the view.
        if (base.GetComponent<Camera>() != null) {
            UnityEngine.Object.DestroyImmediate(base.GetComponent<Camera>());
        }
        this.Mount = new GameObject("Mount");
        
        // Mount has no transform, child of mountpoint
        this.Mount.transform.parent = this.transform;
        this.Mount.transform.localPosition = Vector3.zero;

        // Camera has rotation and drives horizontal rotation (y-axis)
        // Mount drives vertical rotation (x-axis)
        this.startingRotation = this.transform.localRotation;
        // The authored rotation is split into two parts: the yaw goes on this transform and the
        // pitch on the child Mount, so each axis can pan on its own without gimbal mixing.
        this.startingHorizRotation = this.startingRotation.eulerAngles.y;
        this.startingVertRotation = this.startingRotation.eulerAngles.x;
        this.transform.localRotation = Quaternion.identity;
        this.Mount.transform.localRotation = Quaternion.identity;
        this.transform.Rotate(Vector3.up, this.startingHorizRotation);
        this.Mount.transform.Rotate(Vector3.right, this.startingVertRotation);

        // Store initial pan speed for resets
        this.startingHorizPanSpeed = this.HorizPanSpeed;
        this.startingVertPanSpeed = this.VertPanSpeed;

        // Initialize camera location
        this.Reset();
    }

    public void Reset() {
        // Reset camera rotation & mount position. 
        // This is used in case the camera needs to look in a different way when selected the 2nd+ time around
        this.startingHorizRotation = this.startingRotation.eulerAngles.y;
        this.startingVertRotation = this.startingRotation.eulerAngles.x;
        this.transform.localRotation = Quaternion.identity;
        this.Mount.transform.localRotation = Quaternion.identity;
        this.transform.Rotate(Vector3.up, this.startingHorizRotation);
        this.Mount.transform.Rotate(Vector3.right, this.startingVertRotation);

        // If pan state has flipped (i.e. was -1.5 at the end of the last run), reset to initital speed.
        if ((this.HorizPanSpeed > 0f && this.startingHorizPanSpeed < 0f) || (this.HorizPanSpeed < 0f && this.startingHorizPanSpeed > 0f)) {
            this.HorizPanSpeed *= -1f;
        }
        if ((this.VertPanSpeed > 0f && this.startingVertPanSpeed < 0f) || (this.VertPanSpeed < 0f && this.startingVertPanSpeed > 0f)) {
            this.VertPanSpeed *= -1f;
        }
    }

    public void ActiveUpdate(bool handleInput) {
        // constrain and pan handling - only works correctly if starting angles are within constraints
        // Horizontal Panning
        float constrainedAngle = this.constrainAngle(this.transform.localRotation.eulerAngles.y - this.startingHorizRotation);
        if (this.HorizPanSpeed > 0f && constrainedAngle > this.HorizMaximumRotation) {
            this.HorizPanSpeed *= -1f;
        }
        else if (this.HorizPanSpeed < 0f && constrainedAngle < this.HorizMinimumRotation) {
            this.HorizPanSpeed *= -1f;
        }
        float horizDelta = 0.01f * this.HorizPanSpeed;

        // Vertical Panning
        float vertAngle = this.constrainAngle(this.Mount.transform.localRotation.eulerAngles.x - this.startingVertRotation);
        // Pitch limits are compared against the negated angle, because a positive rotation about X
        // tilts the view downward.
        if (this.VertPanSpeed > 0f && vertAngle < -this.VertMaximumRotation) {
            this.VertPanSpeed *= -1f;
        }
        else if (this.VertPanSpeed < 0f && vertAngle > -this.VertMinimumRotation) {
            this.VertPanSpeed *= -1f;
        }
        float vertDelta = 0.01f * this.VertPanSpeed;

        // handle mouse stuff
        if (this.HorizMouseControl) {
            if (handleInput) {
                // Mouse control replaces automatic panning. A step that would pass a limit is
                // dropped entirely rather than clamped, so the camera can stop short of the edge.
                horizDelta = this.CameraMouseSpeed * InputManager.AdjustedMouseX;
            }
            else {
                horizDelta = 0;
            }
            float preview = this.constrainAngle(this.transform.localRotation.eulerAngles.y - this.startingHorizRotation + horizDelta);
            if (preview > this.HorizMaximumRotation) {
                horizDelta = 0;
            }
            if (preview < this.HorizMinimumRotation) {
                horizDelta = 0;
            }
        }

        if (this.VertMouseControl) {
            if (handleInput) {
                // Vertical mouse speed is 1.5 times the horizontal speed.
                vertDelta = 1.5f * this.CameraMouseSpeed * InputManager.AdjustedMouseY;
            } 
            else {
                vertDelta = 0;
            }
            float preview = this.constrainAngle(this.Mount.transform.localRotation.eulerAngles.x - this.startingVertRotation + vertDelta);
            if (preview < -this.VertMaximumRotation) {
                vertDelta = 0;
            }
            if (preview > -this.VertMinimumRotation) {
                vertDelta = 0;
            }

        }

        // apply the camera transform updates
        if (horizDelta != 0) {
            this.transform.Rotate(Vector3.up, horizDelta);
        }
        if (vertDelta != 0) {
            this.Mount.transform.Rotate(Vector3.right, vertDelta);
        }
    }
    public void OnDrawGizmosSelected() {
        Gizmos.matrix = this.transform.localToWorldMatrix;
        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(Vector3.zero, 0.2f);
        Gizmos.color = Color.red;
        // Draws a 60° frustum reaching 3 units ahead, with a 1.2 aspect ratio.
        Gizmos.DrawFrustum(Vector3.zero, 60f, 3f, 0f, 1.2f);    // render local distances
    }

    /// <summary>
    /// Wraps to (-180, 180] for angles up to 540: 370 gives 10 and 190 gives -170. Negative inputs
    /// at or below -180 are wrapped too, so -190 gives 170.
    /// </summary>
    private float constrainAngle(float angle) {
        if (angle >= 360f) {
            return angle % 360f;   // 360-> 0, 361 -> 1
        }
        if (angle > 180f) {
            return (angle % 360f) - 360f;   // e.g. 190-> -170
        }
        if (angle <= -180f) {
            float wrapped = angle % 360f;
            return wrapped <= -180f ? wrapped + 360f : wrapped;   // e.g. -190 -> 170
        }
        return angle % 360f;
    }
}
