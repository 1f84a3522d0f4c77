/*
 * Navigation helpers for bots: one checks for a nav-mesh route between two points, and the other
 * builds an AiRayTest whose rays are spread evenly around the world up axis.
 */
using UnityEngine;
using UnityEngine.AI;

namespace ZALDATEC
{
    public static class AiUtility
    {
        /// <summary>
        /// The caller's path is cleared and then refilled, and the result is just what
        /// NavMesh.CalculatePath returns.
        /// </summary>
        public static bool CanGetPath(NavMeshPath path, Vector3 fromPos, Vector3 toPos, int passableMask)
        {
            bool isOK = false;

            path.ClearCorners();

            if (!NavMesh.CalculatePath(fromPos, toPos, passableMask, path))
            {
                return isOK;
            }
            else
            {
                isOK = true;
            }

            return isOK;
        }

        public static AiRayTest CreateCircleRayTest(Vector3 up, int count)
        {
            AiRayTest rayTest = new AiRayTest();
            rayTest.rays = new AiRay[count];

            // compute angle
            float angle = 360f / count;
            AiRay ray = null;

            for (int i = 0; i < count; i++)
            {
                ray = new AiRay();

                // prep vector;
                Vector3 dir = Quaternion.AngleAxis(angle * i, Vector3.up) * Vector3.forward;
                ray.direction = dir;
                rayTest.rays[i] = ray;
            }

            return rayTest;
        }
    }
}
