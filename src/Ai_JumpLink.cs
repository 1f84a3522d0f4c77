/*
 * Simulates a ballistic arc from a start velocity to find where a jump or fall off-mesh link
 * should land on the nav mesh, then launches bots that enter its trigger. Initialize must run
 * first: it caches the OffMeshLink and starting rotation, runs the jump or fall simulation, can
 * move the link's end transform to the landing point, and stores the normalized start-to-end
 * direction. Both simulations clamp startVelocity and write startJumpVelocity, which
 * OnTriggerEnter later reads when it sets the bot's velocity.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using ZALDATEC;

public partial class Ai_JumpLink : MonoBehaviour {


    public Vector3 JumpLinkDirection {
        get {
            return jumpLinkDirection;
        }
    }
    

    public void Initialize(int navMeshAreaMask) {

        editorUpdate = false;

        offMeshLink = GetComponent<OffMeshLink>();
        startRotation = transform.rotation;

        lastTriggerTime = 0.0f;

        // The simulation runs even when calculateEndPosition is false, because it still sets
        // startJumpVelocity; in that case the end transform stays where it was placed.
        if(calculateEndPosition) {
            if(fallDown) {
                offMeshLink.endTransform.localPosition = CalculateFallEndPoint(navMeshAreaMask);
            }
            else {
                offMeshLink.endTransform.localPosition = CalculateJumpEndPoint(navMeshAreaMask);
            }
        }
        else {
            if(fallDown) {
                CalculateFallEndPoint(navMeshAreaMask);
            }
            else {
                CalculateJumpEndPoint(navMeshAreaMask);
            }
        }

        // This reads the end transform's world position, so the direction reflects the simulated
        // landing only when calculateEndPosition moved that transform.
        jumpLinkDirection = offMeshLink.endTransform.position - offMeshLink.startTransform.position;
        jumpLinkDirection.Normalize();

    }

    /// <summary>
    /// Each component is capped from above only, so negative values pass through unchanged: (20,
    /// -5, 3) becomes (15, -5, 3).
    /// </summary>
    private void ConstrainStartVelocity() {

        if(startVelocity.x > 15.0f) {
            startVelocity.x = 15.0f;
        }

        if(startVelocity.y > 18.0f) {
            startVelocity.y = 18.0f;
        }

        if(startVelocity.z > 15.0f) {
            startVelocity.z = 15.0f;
        }
    }

    private Vector3 CalculateJumpEndPoint(int navMeshAreaMask) {

        ConstrainStartVelocity();

        float gravity = 23.0f;

        // The arc is simulated with the horizontal speed cut to 55 percent while startVelocity
        // keeps the full value; for example, (10, 12, 10) is simulated as (5.5, 12, 5.5).
        startJumpVelocity = startVelocity;
        startJumpVelocity.z *= 0.55f;
        startJumpVelocity.x *= 0.55f;

        velocity = startJumpVelocity;
        Vector3 pos = Vector3.zero;
        Vector3 previousPos = Vector3.zero;

        // The step size grows with launch speed: a magnitude of 10 gives a step of 0.02.
        float simTimeStep = velocity.magnitude * 0.002f;

        List<Vector3> arcPoints = new List<Vector3>();

        // The arc is integrated in this transform's local space from the origin, lowering
        // velocity.y before each position update, until a point falls more than 10.5 units below
        // the start.
        while(previousPos.y >= -10.5f) {

            velocity.y -= gravity * simTimeStep;

            previousPos = pos + velocity * simTimeStep;
            pos = previousPos;

            arcPoints.Add(pos);
        }

        // Only the falling half of the arc is searched, so the rising points near takeoff cannot
        // be taken as the landing; with 40 points, middleIndex is 19 and points 19 to 39 are
        // checked.
        int middleIndex = (arcPoints.Count / 2) - 1;
        List<Vector3> middleBottomArcPoints = new List<Vector3>();

        for(int i = middleIndex; i < arcPoints.Count; i++) {

            pos = transform.localToWorldMatrix.MultiplyPoint3x4(arcPoints[i]);

            middleBottomArcPoints.Add(pos);
        }

        // Ten steps' length is passed directly as the SamplePosition search distance, so a 0.02
        // step searches within 0.2 units.
        float samplePosDistSqrd = simTimeStep * 10.0f;

        bool didHit = false;

        NavMeshHit navMeshHit;

        // The first arc point in flight order that lies near the nav mesh wins, and its snapped
        // nav mesh position becomes the result.
        for(int i = 0; i < middleBottomArcPoints.Count; i++) {

            pos = middleBottomArcPoints[i];

            if(NavMesh.SamplePosition(pos, out navMeshHit, samplePosDistSqrd, navMeshAreaMask)) {
                previousPos = navMeshHit.position;
                didHit = true;
                break;
            }
        }

        // If we found no spot on the nav mesh, force the last point
        if(!didHit) {
            previousPos = pos;
        }

        // The chosen world point is converted back into this transform's local space before it is
        // returned.
        pos = transform.worldToLocalMatrix.MultiplyPoint3x4(previousPos);

        return pos;
    }

    /// <summary>
    /// Works like the jump calculation, but simulates down to 80.5 units below the start and
    /// searches the whole arc from its first point, so a fall may land anywhere along it.
    /// </summary>
    private Vector3 CalculateFallEndPoint(int navMeshAreaMask) {

        ConstrainStartVelocity();

        float gravity = 23.0f;

        startJumpVelocity = startVelocity;
        startJumpVelocity.z *= 0.55f;
        startJumpVelocity.x *= 0.55f;

        velocity = startJumpVelocity;
        Vector3 pos = Vector3.zero;
        Vector3 previousPos = Vector3.zero;

        float simTimeStep = velocity.magnitude * 0.002f;

        List<Vector3> arcPoints = new List<Vector3>();

        while(previousPos.y >= -80.5f) {

            velocity.y -= gravity * simTimeStep;

            previousPos = pos + velocity * simTimeStep;
            pos = previousPos;

            arcPoints.Add(pos);
        }

        List<Vector3> convertedArcPoints = new List<Vector3>();

        for(int i = 0; i < arcPoints.Count; i++) {

            pos = transform.localToWorldMatrix.MultiplyPoint3x4(arcPoints[i]);

            convertedArcPoints.Add(pos);
        }

        float samplePosDistSqrd = simTimeStep * 10.0f;

        bool didHit = false;

        NavMeshHit navMeshHit;

        for(int i = 0; i < convertedArcPoints.Count; i++) {

            pos = convertedArcPoints[i];

            if(NavMesh.SamplePosition(pos, out navMeshHit, samplePosDistSqrd, navMeshAreaMask)) {
                previousPos = navMeshHit.position;
                didHit = true;
                break;
            }
        }

        // If we found no spot on the nav mesh, force the last point
        if(!didHit) {
            previousPos = pos;
        }

        pos = transform.worldToLocalMatrix.MultiplyPoint3x4(previousPos);

        return pos;
    }

    /// <summary>
    /// A bot is launched only while it is traversing an off-mesh link and is within 2 units of this
    /// link (squared distance under 4); it is turned to the link's local rotation first.
    /// </summary>
    private void OnTriggerEnter(Collider coll) {
        
        bot = coll.GetComponent<AiBot>();

        if(bot != null) {
            if(bot.NavMeshAgent.currentOffMeshLinkData.valid) {

                bot.transform.localRotation = transform.localRotation;

                float sqrDist = (bot.transform.position - transform.position).LengthSquared();

                if(sqrDist < 2.0f * 2.0f) {


                    lastTriggerTime = Time.time;

                    bot.BotMotor.IsJumping = true;
                    bot.MovedByTransform = transform;

                    if(fallDown) {
                        // startJumpVelocity plus (startVelocity minus startJumpVelocity) equals
                        // startVelocity, so the bot gets the full unscaled start velocity, turned
                        // into world space by the rotation just copied from the link.
                        Vector3 velocityDiff = startVelocity - startJumpVelocity;
                        bot.BotMotor.ClearVelocity();
                        bot.BotMotor.SetVelocity(bot.transform.TransformDirection(startJumpVelocity + velocityDiff));
                    }
                    else {
                        Vector3 velocityDiff = startVelocity - startJumpVelocity;
                        bot.BotMotor.ClearVelocity();
                        bot.BotMotor.SetVelocity(bot.transform.TransformDirection(startJumpVelocity + velocityDiff));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Any collider leaving the trigger sets lastTriggerTime to one second in the future.
    /// </summary>
    private void OnTriggerExit(Collider other) {
        lastTriggerTime = Time.time + 1.0f;
    }
}
