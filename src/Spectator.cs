/*
 * Drives a spectator camera. Each Update may first read keyboard and mouse input, then places the
 * camera by the current mode: orbiting or aiming behind a remote player or flag, copying a camera
 * mount, or flying freely through a CharacterController. Awake builds the list of modes that the
 * toggle key cycles through, using the mounts and capture-the-flag flags found in the scene, and
 * starts in FollowPlayer. NextTarget picks the next player, flag or mount, and moves to the next
 * mode when no player can be followed. The angle fields, lastDistance and the smoothing velocities
 * persist across frames and are shared by the follow and free-fly paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Twitch;
using UnityEngine;

[AddComponentMenu("Valvafen/Server Objects/Players/Spectator")]
public partial class Spectator : MonoBehaviour {
    /// <summary>
    /// Polled by HandleInput: F1 cycles modes and F2 cycles targets. F3 toggles smoothing on a
    /// press. F4/F5 and F6/F7 step speed and smoothing time every frame the key is held. F9/F10
    /// step the field of view on a press.
    /// </summary>
    static KeyCode ToggleCameraKeyCode = KeyCode.F1;
    static KeyCode ToggleTargetKeyCode = KeyCode.F2;
    static KeyCode ToggleSmoothingKeyCode = KeyCode.F3;
    static KeyCode IncreaseSpeedKeyCode = KeyCode.F4;
    static KeyCode DecreaseSpeedKeyCode = KeyCode.F5;
    static KeyCode IncreaseSmoothingKeyCode = KeyCode.F6;
    static KeyCode DecreaseSmoothingKeyCode = KeyCode.F7;
    static KeyCode IncreaseFoV = KeyCode.F9;
    static KeyCode DecreaseFoV = KeyCode.F10;

    private void Awake() {
        // The listed layers are ORed into a mask that is then inverted, so the camera-collision
        // raycast in PositionCamera hits every layer except these. A missing layer name gives -1
        // from NameToLayer, and 1 << -1 sets bit 31.
        geoLayerMask = 1 << LayerMask.NameToLayer("dynamic objects");
        geoLayerMask |= 1 << LayerMask.NameToLayer("Ragdoll");
        geoLayerMask |= 1 << LayerMask.NameToLayer("Skybox");
        geoLayerMask |= 1 << LayerMask.NameToLayer("Ignore Raycast");
        geoLayerMask |= 1 << LayerMask.NameToLayer("TransparentFX");
        geoLayerMask = ~geoLayerMask;

        // This is the inverse mask for the view raycast in Update, which skips weapon, HUD and
        // effect layers.
        playerLayerMask = 1 << LayerMask.NameToLayer("Weapon");
        playerLayerMask |= 1 << LayerMask.NameToLayer("Hud");
        playerLayerMask |= 1 << LayerMask.NameToLayer("Ignore Raycast");
        playerLayerMask |= 1 << LayerMask.NameToLayer("TransparentFX");
        playerLayerMask = ~playerLayerMask;

        characterController = GetComponent<CharacterController>();

        // put the spectator at the location of the jumbotron (if it exists)
        GameObject jumbotron = GameObject.Find("Jumbotron");
        if (jumbotron != null) {
            this.transform.position = jumbotron.transform.position;
            // The view starts at the pitch limit; FreeFly clamps rotationX between minimum and
            // maximum.
            this.rotationX = this.maximum;
        }
        // This runs after the jumbotron placement, so if any camera mount exists its position and
        // rotation win.
        this.SetAvailableStates();
        // The camera must be cached before HandleInput changes its field of view.
        this.cam = GetComponent<Camera>();
    }

    public void OnGUI() {
        // This is a debug overlay for follow-player modes only.
        if (this.printAnimations) {
            // show player status
            if (this.SpectatorState == SpectatorStates.FollowPlayer || this.SpectatorState == SpectatorStates.FollowPlayerAim) {
                GUI.Label(new Rect(Screen.width - 200, 0, 200, 20), "RemotePlayerAnimation:");
                if (this.followingPlayer != null) {
                    this.followingPlayer.AnimationComponent.PrintAnimations();
                }
            }
        }
    }

    public void Update() {
        // The camera is still positioned when not spectating; only input is skipped, and the flag
        // is also handed to the active mount.
        bool handleInput = SessionUIRoot.IsSpectating;
        if (handleInput) {
            this.HandleInput();
        }

        Vector3 followOrigin;
        // This is a unit vector from the angles, with rotationX as azimuth and rotationY as
        // elevation in radians. For example, (0, 0) gives (1, 0, 0) and rotationY = π/2 gives (0,
        // 1, 0).
        Vector3 worldDirToCamera = new Vector3(
            Mathf.Cos(this.rotationY) * Mathf.Cos(this.rotationX),
            Mathf.Sin(this.rotationY),
            Mathf.Cos(this.rotationY) * Mathf.Sin(this.rotationX));

        switch (this.SpectatorState) {
            case SpectatorStates.FollowFlag:
            case SpectatorStates.FollowFlagAim:
                followOrigin = this.followingFlag.gameObject.transform.position + new Vector3(0f, 1f, 0f);
                if (this.SpectatorState == SpectatorStates.FollowFlagAim) {
                    // This gives a level vector perpendicular to the flag's facing: a forward of
                    // (0, 0, 1) yields (-1, 0, 0), so the camera sits beside the flag.
                    worldDirToCamera = Vector3.Cross(Vector3.up, -this.followingFlag.gameObject.transform.forward);
                }
                this.PositionCamera(followOrigin, worldDirToCamera);
                break;

            case SpectatorStates.FollowPlayer:
            case SpectatorStates.FollowPlayerAim:
                // If there is no target and NextTarget finds none, it has already switched mode,
                // so the rest of the frame, including the raycast, is skipped.
                if (this.followingPlayer == null && !NextTarget()) {
                    return;
                }
                // If dead, adjust boxroot placement. Watching boot ankles isn't fun to watch.
                if (this.followingPlayer.IsDead) {
                    // A dead player's root stays put, so the spine plus one unit is tracked
                    // instead of root plus 1.5.
                    followOrigin = this.followingPlayer.SpineTransform.position + new Vector3(0f, 1f, 0f);
                } else {
                    followOrigin = this.followingPlayer.transform.position + new Vector3(0f, 1.5f, 0f);
                }
                if (this.SpectatorState == SpectatorStates.FollowPlayerAim) {
                    // This points opposite the player's look direction and raises it as they look
                    // down. LookAt (0, 0, 1) gives (0, 0.4, -1), which is behind and above. The
                    // vector is not normalised, so its offset is about 1.08 times the distance.
                    worldDirToCamera = new Vector3(
                        -this.followingPlayer.LookAt.x,
                        0.4f + -0.5f * this.followingPlayer.LookAt.y,
                        -this.followingPlayer.LookAt.z);
                }
                this.PositionCamera(followOrigin, worldDirToCamera);
                break;

            case SpectatorStates.CameraMount:
                SpectatorCameraMount mount = this.cameraMounts[this.cameraMountIndex];
                // The mount pans or takes mouse input itself; the spectator copies its child
                // object, which carries both the yaw and the pitch.
                mount.ActiveUpdate(handleInput);
                this.transform.position = mount.Mount.transform.position;
                this.transform.rotation = mount.Mount.transform.rotation;
                break;
        }

        RaycastHit hitInfo;
        if (Physics.Raycast(this.transform.position - new Vector3(0f, 1f, 0f), this.transform.forward, out hitInfo, float.PositiveInfinity, this.playerLayerMask)) {
            RemotePlayer component = GameObjectUtilities.GetComponentInParents<RemotePlayer>(hitInfo.transform);
        }
    }

    private void PositionCamera(Vector3 followOrigin, Vector3 worldDirToCamera) {
        float distance = this.FollowDistance;

        RaycastHit hitInfo;
        // The camera is pulled to 0.15 in front of blocking geometry: FollowDistance 5 with a hit
        // at 3 gives 2.85.
        if (Physics.Raycast(followOrigin, worldDirToCamera, out hitInfo, distance, this.geoLayerMask) && distance > (hitInfo.distance - 0.15f)) {
            distance = hitInfo.distance - 0.15f;
        }

        // Only lengthening is eased, by 3% of the gap each frame, while shortening applies at once
        // so the camera never waits inside a wall. For example, last 2 and target 5 give 2.09. A
        // lastDistance of -1 or less disables the easing.
        if (distance > this.lastDistance && this.lastDistance > -1f) {
            distance = this.lastDistance + (0.03f * (distance - this.lastDistance));
        }
        this.lastDistance = distance;

        Vector3 vector3 = worldDirToCamera * distance;
        if (this.useSmoothing) {
            // Position damps at twice smoothTime. Rotation then aims from the damped position at
            // the origin, and each Euler axis is damped with the angle-aware function so 359 to 1
            // turns by 2 degrees.
            this.transform.position = Vector3.SmoothDamp(this.transform.position, followOrigin + vector3, ref this.positionVelocity, this.smoothTime * 2f);

            Vector3 lookAt = Quaternion.LookRotation(followOrigin - this.transform.position).eulerAngles;
            Vector3 smoothRot = this.transform.rotation.eulerAngles;
            smoothRot.x = Mathf.SmoothDampAngle(smoothRot.x, lookAt.x, ref this.rotationVelocity.x, this.smoothTime);
            smoothRot.y = Mathf.SmoothDampAngle(smoothRot.y, lookAt.y, ref this.rotationVelocity.y, this.smoothTime);
            smoothRot.z = Mathf.SmoothDampAngle(smoothRot.z, lookAt.z, ref this.rotationVelocity.z, this.smoothTime);

            this.transform.rotation = Quaternion.Euler(smoothRot);
        }
        else {
            this.transform.position = followOrigin + vector3;
            this.transform.LookAt(followOrigin);
        }
    }

    private void NextCameraMode() {
        // The next mode wraps to the start: at index 2 of 3 it gives 0. A state missing from the
        // list gives IndexOf -1, which also lands on 0.
        int num = this.availableStates.IndexOf(this.SpectatorState) + 1;
        if (num >= this.availableStates.Count) {
            num = 0;
        }
        this.SpectatorState = this.availableStates[num];

        // Entering FollowPlayer or FreeFly seeds the angles from the current orientation; other
        // modes keep the previous values.
        switch (this.SpectatorState) {
            case SpectatorStates.FollowPlayer:
                this.rotationX = this.transform.eulerAngles.x;
                this.rotationY = this.transform.eulerAngles.y;
                break;
            case SpectatorStates.FreeFly:
                this.rotationX = this.transform.eulerAngles.x;
                this.rotationY = this.transform.eulerAngles.y;
                break;
        }
    }

    private void HandleInput() {
        // Mode switching
        if (this.GetKeyDown(ToggleCameraKeyCode)) {
            this.NextCameraMode();
        }
        // Change follow target
        if (this.GetKeyDown(ToggleTargetKeyCode)) {
            this.NextTarget();
        }
        // Toggle smoothing
        if (Input.GetKeyDown(ToggleSmoothingKeyCode)) {
            this.useSmoothing = !this.useSmoothing;
        }
        // Change movement speed
        if (this.GetKey(IncreaseSpeedKeyCode)) {
            // Held keys step by 0.1 every frame, so the rate depends on frame rate. Speed has a
            // floor of 1 and smoothing time a floor of 0, with no upper limits.
            this.movementSpeed += 0.1f;
        }
        else if (this.GetKey(DecreaseSpeedKeyCode)) {
            this.movementSpeed = Mathf.Max(1.0f, this.movementSpeed - 0.1f);
        }
        // Change smoothing speed
        if (this.GetKey(IncreaseSmoothingKeyCode)) {
            this.smoothTime += 0.1f;
        }
        else if (this.GetKey(DecreaseSmoothingKeyCode)) {
            this.smoothTime = Mathf.Max(0f, this.smoothTime - 0.1f);
        }
        // Change FoV
        if (Input.GetKeyDown(IncreaseFoV)) {
            // Each press moves the field of view by 5 degrees, clamped to 10–170.
            this.cam.fieldOfView = Mathf.Clamp(this.cam.fieldOfView + 5f, 10f, 170f);
        }
        if (Input.GetKeyDown(DecreaseFoV)) {
            this.cam.fieldOfView = Mathf.Clamp(this.cam.fieldOfView - 5f, 10f, 170f);
        }
        // Telemetry
        if (Input.GetKeyDown(KeyCode.F)) {
            Debug.LogFormat("Mode {0}, Smoothing {1}, MoveSpeed {2}, SmoothTime {3}, FOV {4}",
                this.SpectatorState, this.useSmoothing, this.movementSpeed, this.smoothTime, this.cam.fieldOfView);
        }

        if (this.SpectatorState != SpectatorStates.FreeFly) {
            // Scrolling forward shortens the distance, clamped to 1–100: 5 with a delta of 1 gives
            // 4.7.
            this.FollowDistance = Mathf.Clamp(this.FollowDistance - (0.3f * InputManager.ScrollWheelDelta), 1f, 100f);
        }
        // Only the non-aim follow modes orbit with the mouse; the aim modes take their direction
        // from the target. Mouse degrees become radians through π/180, and pitch is clamped to the
        // vertical limits.
        if (this.SpectatorState == SpectatorStates.FollowPlayer || this.SpectatorState == SpectatorStates.FollowFlag) {
            this.rotationX += 0.017453292f * InputManager.AdjustedMouseX;
            this.rotationY += 0.017453292f * InputManager.AdjustedMouseY;

            if (this.rotationY > CameraMaxVerticalAngle) {
                this.rotationY = CameraMaxVerticalAngle;
            }
            if (this.rotationY < CameraMinVerticalAngle) {
                this.rotationY = CameraMinVerticalAngle;
            }
        }
        // spectator viewpoint handling
        if (this.SpectatorState == SpectatorStates.FreeFly) {
            // In FreeFly the angles are Euler degrees: mouse X drives yaw (rotationY) and mouse Y
            // drives pitch (rotationX).
            this.rotationY += InputManager.AdjustedMouseX;
            this.rotationX += InputManager.AdjustedMouseY;
            this.rotationX = Mathf.Clamp(this.rotationX, this.minimum, this.maximum);

            Vector3 euler = new Vector3(this.rotationX, this.rotationY, 0f);
            if (this.useSmoothing) {
                Vector3 smoothRot = this.transform.rotation.eulerAngles;
                smoothRot.x = Mathf.SmoothDampAngle(smoothRot.x, euler.x, ref this.rotationVelocity.x, this.smoothTime);
                smoothRot.y = Mathf.SmoothDampAngle(smoothRot.y, euler.y, ref this.rotationVelocity.y, this.smoothTime);
                smoothRot.z = Mathf.SmoothDampAngle(smoothRot.z, euler.z, ref this.rotationVelocity.z, this.smoothTime);
                euler = smoothRot;
            }
            this.transform.eulerAngles = euler;

            // Q moves down and E moves up; if both are held, E wins.
            float num = 0f;
            if (Input.GetKey(KeyCode.Q)) {
                num = -1f;
            }
            if (Input.GetKey(KeyCode.E)) {
                num = 1f;
            }
            // The local input is normalised before rotating so diagonals are not faster, and zero
            // input stays zero. Scrolling then adds a tenfold forward push, Jump adds world up and
            // Sprint doubles the total.
            Vector3 vector3 = this.transform.rotation * new Vector3(InputManager.AdjustedMovementX, num, InputManager.AdjustedMovementY).normalized;
            vector3 += (this.transform.forward * 10f * InputManager.ScrollWheelDelta);
            if (InputManager.GetButton(KeyId.Jump)) {
                vector3 += new Vector3(0f, 1f, 0f);
            }
            if (InputManager.GetButton(KeyId.Sprint)) {
                vector3 = vector3 * 2.0f;
            }

            if (this.useSmoothing) {
                // This reuses positionVelocity, the same state the follow-mode position damping
                // uses.
                vector3 = Vector3.SmoothDamp(this.lastDirectionVector, vector3, ref this.positionVelocity, this.smoothTime);
                this.lastDirectionVector = vector3;
            }

            // CharacterController.Move applies collision, and the step is scaled by movementSpeed
            // and frame time.
            this.characterController.Move((this.movementSpeed * vector3) * Time.deltaTime);
        }
    }

    /// <summary>
    /// Returns false only when a follow-player mode has no candidate, after switching mode; every
    /// other path returns true.
    /// </summary>
    private bool NextTarget() {
        if (this.SpectatorState == SpectatorStates.FollowPlayer || this.SpectatorState == SpectatorStates.FollowPlayerAim) {
            List<RemotePlayer> remotePlayers = GameSession.Instance.RemotePlayers.Values.ToList().FindAll(
                delegate(RemotePlayer n) {
                    // Candidates are living players plus the current target even if dead, so a
                    // player who just died stays in the cycle.
                    return !n.IsDead || n == this.followingPlayer;
                });

            if (remotePlayers.Count == 0) {
                this.NextCameraMode();
                return false;
            }

            // The next index wraps, and a null or absent current target gives IndexOf -1, which
            // selects index 0.
            int num = remotePlayers.IndexOf(this.followingPlayer) + 1;
            if (num >= remotePlayers.Count) {
                num = 0;
            }
            this.followingPlayer = remotePlayers[num];
        }
        else if (this.SpectatorState == SpectatorStates.FollowFlag || this.SpectatorState == SpectatorStates.FollowFlagAim) {
            for (int i = 0; i < this.flags.Length; i++) {
                if (this.flags[i] == this.followingFlag) {
                    // This is the next flag with wraparound: with 3 flags, index 2 gives (2+3+1)%3
                    // = 0. If the current flag is not in the array, nothing changes.
                    int index = (i + this.flags.Length + 1) % this.flags.Length;   // next index, +flags.Length to account for % of negative #
                    this.followingFlag = this.flags[index];
                    return true;
                }
            }
        }
        else if (this.SpectatorState == SpectatorStates.CameraMount && this.cameraMounts.Length > 1) {
            this.cameraMountIndex++;
            if (this.cameraMountIndex >= this.cameraMounts.Length) {
                this.cameraMountIndex = 0;
            }
            this.cameraMounts[this.cameraMountIndex].Reset();
        } 
        return true;
    }

    private void SetAvailableStates() {
        // This must run first, because cameraMounts is read below.
        this.FindCameraMounts();
        this.availableStates = new List<SpectatorStates>();
        // The insertion order is the cycle order for NextCameraMode.
        this.availableStates.Add(SpectatorStates.FollowPlayer);
        this.availableStates.Add(SpectatorStates.FollowPlayerAim);
        this.availableStates.Add(SpectatorStates.FreeFly);
        if (GameSession.Instance.GameType == GameTypes.GT_CaptureTheFlag) {
            // Flags are searched only in capture-the-flag sessions, and the first one found is
            // seeded as the target.
            this.flags = (FlagImposter[])UnityEngine.Object.FindObjectsOfType(typeof(FlagImposter));
            if (this.flags.Length > 0) {
                this.followingFlag = this.flags[0];
                this.availableStates.Add(SpectatorStates.FollowFlag);
                this.availableStates.Add(SpectatorStates.FollowFlagAim);
            }
        }
        if (this.cameraMounts.Length > 0) {
            this.availableStates.Add(SpectatorStates.CameraMount);
            SpectatorCameraMount mount = this.cameraMounts[0];
            this.transform.position = mount.Mount.transform.position;
            this.transform.rotation = mount.Mount.transform.rotation;
        }
        // Index 0 is always FollowPlayer, so every session starts following a player.
        this.SpectatorState = this.availableStates[0];
    }

    private bool GetKey(KeyCode code) {
        return Input.GetKey(code);
    }

    private bool GetKeyDown(KeyCode code) {
        return Input.GetKeyDown(code);
    }

    private void FindCameraMounts() {
        List<SpectatorCameraMount> list = ((SpectatorCameraMount[])UnityEngine.Object.FindObjectsOfType(typeof(SpectatorCameraMount)))
            .ToList<SpectatorCameraMount>();
        // Mounts are ordered by ascending SortIndex, and index 0 is the default. List.Sort is
        // unstable, so mounts with equal indices have no fixed order.
        list.Sort(new Comparison<SpectatorCameraMount>(this.SortMounts));
        this.cameraMounts = list.ToArray();
    }

    private int SortMounts(SpectatorCameraMount mountA, SpectatorCameraMount mountB) {
        if (mountA.SortIndex < mountB.SortIndex) {
            return -1;
        }
        if (mountA.SortIndex > mountB.SortIndex) {
            return 1;
        }
        return 0;
    }
}
