/*
 * Predicts where a jump pad's launch lands on the nav mesh and puts the nav mesh link's end point
 * there, then launches bots that step onto the pad. Initialize stores the SO_JumpPad and must run
 * before any trigger, because both the end point calculation and OnTriggerEnter read it. A
 * one-second cooldown is kept in the pad's LastTriggerTime, which the pad itself holds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using ZALDATEC;

public partial class Ai_JumpPad : MonoBehaviour {


    public bool IsActiveAndEnabled {
        get {
            return _jumpPad.isActiveAndEnabled;
        }
    }


    public void Initialize(SO_JumpPad jumpPad, int navMeshAreaMask) {

        _jumpPad = jumpPad;

        navMeshLink.endPoint = CalculateEndPoint(_jumpPad, navMeshAreaMask);
    }

    private Vector3 CalculateEndPoint(SO_JumpPad jumpPad, int navMeshAreaMask) {

        // The pad's gravity is scaled by 100 for the simulation, and the horizontal speed is
        // damped by the air control factor: a factor of 0.3 keeps 70 percent.
        float gravity = (jumpPad.editorCurveSettings.Gravity * 100.0f);

        Vector3 velocity = jumpPad.LaunchVector;

        velocity.z *= (1.0f - jumpPad.editorCurveSettings.AirControlFactor);
        velocity.x *= (1.0f - jumpPad.editorCurveSettings.AirControlFactor);

        Vector3 pos = Vector3.zero;
        Vector3 previousPos = Vector3.zero;

        // The step size comes from the undamped launch vector's magnitude.
        float simTimeStep = jumpPad.LaunchVector.magnitude * 0.002f;

        List<Vector3> arcPoints = new List<Vector3>();

        // The simulation stops once a point drops just below the pad's own height, so the landing
        // is searched at or above pad level.
        while(previousPos.y >= -0.01f) {
            velocity.y -= gravity * simTimeStep;

            previousPos = pos + velocity * simTimeStep;
            pos = previousPos;

            arcPoints.Add(pos);
        }

        // Only the falling half of the arc is searched, after converting it into world space
        // through the pad's transform.
        int middleIndex = (arcPoints.Count / 2) - 1;
        List<Vector3> middleBottomArcPoints = new List<Vector3>();

        for(int i = middleIndex; i < arcPoints.Count; i++) {

            pos = _jumpPad.transform.localToWorldMatrix.MultiplyPoint3x4(arcPoints[i]);

            middleBottomArcPoints.Add(pos);
        }

        float samplePosDistSqrd = simTimeStep * 10.0f;

        bool didHit = false;

        NavMeshHit navMeshHit;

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

        Debug.Log(_jumpPad.gameObject.name + "   -   didHit: " + didHit);

        pos = _jumpPad.transform.worldToLocalMatrix.MultiplyPoint3x4(previousPos);

        return pos;
    }

    private void OnTriggerEnter(Collider coll) {

        bot = coll.GetComponent<AiBot>();

        if(bot != null) {
            float sqrDist = (bot.transform.position - transform.position).LengthSquared();

            if(sqrDist < 2.0f * 2.0f) {

                // If a bot enters at time 5.5 after a trigger at 5.0, it is ignored, because 5.0 +
                // 1.0 is still later than 5.5.
                if(_jumpPad.LastTriggerTime + 1.0f > Time.time) {

                    return;
                }

                _jumpPad.LastTriggerTime = Time.time;

                bot.MovedByTransform = _jumpPad.transform;

                // The off-mesh link is completed only while the agent is on the nav mesh; the bot
                // then gets the raw LaunchVector, without the air control damping used for the
                // prediction.
                if(bot.NavMeshAgent.isOnNavMesh) {
                    bot.NavMeshAgent.CompleteOffMeshLink();
                }

                bot.BotMotor.SetVelocity(_jumpPad.LaunchVector);

                _jumpPad.Trigger();
            }
        }
    }
}
