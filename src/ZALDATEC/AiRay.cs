/*
 * Casts a fan of rays from one origin and picks a usable end point from the results. Scan fills
 * each AiRay with the hit state, length and end point of its cast, and for rays that miss it also
 * probes straight down to measure how far the ground is. GetBestPosition then reads only those
 * stored values, so Scan must run first on the same AiRayTest.
 */
using UnityEngine;
using ZALDATEC;

namespace ZALDATEC
{
    /// <summary>
    /// Per-ray result written by Scan; direction is set once when the ray is built, and the other
    /// fields are overwritten on each scan.
    /// </summary>
    public class AiRay
    {
        public bool didRayHit = false;
        public float lastScanLenght = 0;
        public float distanceToGround = 0;
        public Vector3 direction = Vector3.zero;
        public Vector3 endPoint = Vector3.zero;
    }

    /* A Class to contain many rays to hit a targeted collider. */
    public class AiRayTest
    {
        public AiRay[] rays;
        public float lastScanTime = 0;
        public float lastScanDistance = 0;

        /// <summary>
        /// Returns the end point of the first ray, in array order, that missed and whose ground
        /// distance is within the threshold; if none qualifies, the loop ends on the last ray and
        /// that ray's end point is returned anyway.
        /// </summary>
        public Vector3 GetBestPosition(float groundDistanceThreshold)
        {
            AiRay bestRay = null;

            for (int i = 0; i < rays.Length; i++)
            {
                bestRay = rays[i];

                if (!bestRay.didRayHit)
                {
                    if (groundDistanceThreshold >= bestRay.distanceToGround)
                    {
                        // We found one;
                        break;
                    }
                }
            }

            return bestRay.endPoint;
        }

        public void Scan(Vector3 origin, LayerMask layerMaskCheck, LayerMask layerMaskGround, float distance, float groundScanDistance)
        {
            this.lastScanDistance = distance;
            this.lastScanTime = Time.time;

            AiRay ray = null;            

            for (int i = 0; i < this.rays.Length; i++)
            {
                ray = this.rays[i];

                RaycastHit hit;

                if (Physics.Raycast(origin, ray.direction, out hit, distance, layerMaskCheck))
                {
                    ray.lastScanLenght = hit.distance;
                    ray.didRayHit = true;
                    ray.endPoint = hit.point;
                }
                else
                {
                    // A miss ends at the full scan distance, and only misses get a ground probe,
                    // so a ray that hit keeps an old distanceToGround that GetBestPosition never
                    // reads.
                    ray.lastScanLenght = distance;
                    ray.didRayHit = false;
                    ray.endPoint = origin + ray.direction * distance;

                    if (Physics.Raycast(ray.endPoint, Vector3.down, out hit, groundScanDistance, layerMaskGround))
                    {
                        ray.distanceToGround = hit.distance;
                    }
                    else
                    {
                        // 100 stands for no ground within groundScanDistance, so any threshold
                        // below 100 rejects this ray.
                        ray.distanceToGround = 100;
                    }
                }
            }
        }
    }
}
