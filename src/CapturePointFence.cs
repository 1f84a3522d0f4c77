/*
 * Builds a closed fence mesh through the child post renderers and derives a bounding prism for the
 * area it encloses: inward-facing side planes plus top and bottom planes, corner points and a
 * containing sphere. Awake builds it once. In edit mode, Update rebuilds when the post count or
 * bounding heights change, and CapturePointFencePost triggers a rebuild when a post moves.
 * OnTeamColorize swaps post, fence and particle colours by team display mode. The gizmos draw the
 * derived volume and rebuild it first if its lists are still empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[ExecuteInEditMode]
[AddComponentMenu("Valvafen/Utility/Capture Point Fence")]
public partial class CapturePointFence : TeamColorizer
{
    /// <summary>
    /// The fence ribbon sits 0.8 above the post origins and is 0.5 tall, and the bounding prism
    /// spans from 0.1 below to 3 above this object's origin.
    /// </summary>
    public CapturePointFence() {
        FenceYOffset = 0.8f;
        FenceHeight = 0.5f;
        HideParticlesWhenNeutral = true;
        ShowBoundingVolume = true;
        BoundingTop = 3.0f;
        BoundingBottom = -0.1f;
        BoundingVolumePoints = new List<Vector3>();
        BoundingWorldPlanes = new List<Plane>();
    }

    public override void Awake()
    {
        base.Awake();
        RebuildFence();
    }

    public override void Update()
    {
        base.Update();

        if (Application.isEditor && !Application.isPlaying)
        {
            List<MeshRenderer> postMeshRenderers = GetPostMeshRenderers();

            // Comparing against cached values keeps the rebuild from running every editor frame.
            // Only a change in post count or bounding heights triggers it here, because post
            // movement is reported by each post.
            if (postMeshRenderers.Count != lastKnownPostsCount || BoundingTop != lastKnownBoundingTop || BoundingBottom != lastKnownBoundingBottom)
            {
                RebuildFence();
                lastKnownPostsCount = postMeshRenderers.Count;
                lastKnownBoundingTop = BoundingTop;
                lastKnownBoundingBottom = BoundingBottom;
            }
        }
    }

    /// <summary>
    /// Needs at least one post, since posts[0] is read unchecked, and a MeshFilter on this object
    /// or a child. All fence positions stay local to this object, and world space is used only for
    /// the planes.
    /// </summary>
    public void RebuildFence()
    {
        List<MeshRenderer> posts = GetPostMeshRenderers();

        // Greedy nearest-neighbour ordering starts from the first post by name, and each step
        // appends the remaining post closest to the last chosen one. Squared distance avoids a
        // square root, and ties keep the earlier post. Posts at x=0, 5, 1 come out as 0, 1, 5.
        List<MeshRenderer> sortedPosts = new List<MeshRenderer>();
        sortedPosts.Add(posts[0]);
        posts.RemoveAt(0);
        while (posts.Count > 0)
        {
            float minDistance = (sortedPosts.Last().transform.position - posts[0].transform.position).sqrMagnitude;
            MeshRenderer closestRenderer = posts[0];
            for (int index = 1; index < posts.Count; index++)
            {
                float distance = (sortedPosts.Last().transform.position - posts[index].transform.position).sqrMagnitude;
                if (distance < minDistance)
                {
                    closestRenderer = posts[index];
                    minDistance = distance;
                }
            }
            sortedPosts.Add(closestRenderer);
            posts.Remove(closestRenderer);
        }

        // Each post is lifted by FenceYOffset, and repeating the first position at the end closes
        // the loop, so n posts give n segments.
        List<Vector3> positions = sortedPosts.Select(o => o.transform.localPosition + new Vector3(0, FenceYOffset, 0)).ToList();
        positions.Add(positions[0]);
        Mesh newFenceMesh = new Mesh();

        // Each segment is a quad of four vertices: top and bottom at this post, then top and
        // bottom at the next. U runs 0 to 1 along the segment and v runs 0 at the top to 1 at the
        // bottom. Four posts give 16 vertices and 24 indices.
        Vector3[] vertices = new Vector3[(positions.Count - 1) * 4];
        Vector2[] uvs = new Vector2[vertices.Length];

        for (int index = 0; index < positions.Count - 1; index++)
        {
            vertices[index * 4] = positions[index] + new Vector3(0, FenceHeight, 0);
            vertices[index * 4 + 1] = positions[index];
            vertices[index * 4 + 2] = positions[index + 1] + new Vector3(0, FenceHeight, 0);
            vertices[index * 4 + 3] = positions[index + 1];

            uvs[index * 4] = new Vector2(0, 0);
            uvs[index * 4 + 1] = new Vector2(0, 1);
            uvs[index * 4 + 2] = new Vector2(1, 0);
            uvs[index * 4 + 3] = new Vector2(1, 1);
        }
        newFenceMesh.vertices = vertices;
        newFenceMesh.uv = uvs;

        // Two triangles per quad, (top0, bottom0, bottom1) and (top0, bottom1, top1). Vertices are
        // not shared between segments, so each segment gets its own full UV span.
        int[] triangles = new int[(positions.Count-1) * 6];

        for (int sideIndex = 0; sideIndex < positions.Count - 1; sideIndex++)
        {
            int vertexIndex = sideIndex * 4;
            int triangleIndex = sideIndex * 6;
            triangles[triangleIndex] = vertexIndex;
            triangles[triangleIndex + 1] = vertexIndex + 1;
            triangles[triangleIndex + 2] = vertexIndex + 3;
            triangles[triangleIndex + 3] = vertexIndex;
            triangles[triangleIndex + 4] = vertexIndex + 3;
            triangles[triangleIndex + 5] = vertexIndex + 2;
        }

        newFenceMesh.triangles = triangles;

        // GetComponentInChildren checks this object before its children, so the mesh goes to the
        // first MeshFilter found in that order.
        MeshFilter fenceMeshFilter = GetComponentInChildren<MeshFilter>();
        fenceMeshFilter.mesh = newFenceMesh;

        // Calculate the fence center
        if (FenceWorldCenter == null)
        {
            FenceWorldCenter = new GameObject(gameObject.name + " Center Point");
            FenceWorldCenter.transform.parent = transform;
        }

        // The centre is the plain average of the post positions, excluding the closing duplicate,
        // not an area centroid. Posts at (0,y,0), (4,y,0), (4,y,4) and (0,y,4) give (2,y,2).
        Vector3 fenceCenter = Vector3.zero;
        for (int index = 0; index < positions.Count - 1; index++)
        {
            Vector3 fenceSegmentPoint = positions[index];
            fenceCenter += fenceSegmentPoint;
        }
        fenceCenter /= positions.Count - 1;
        FenceWorldCenter.transform.localPosition = fenceCenter;

        // Build bounding planes
        BoundingWorldPlanes.Clear();
        for (int index = 0; index < positions.Count-1; index++)
        {
            Vector3 thisPoint = transform.TransformPoint(positions[index]);
            Vector3 nextPoint = transform.TransformPoint(positions[index + 1]);

            // A third point straight above the segment midpoint makes the plane vertical,
            // containing the segment.
            Vector3 upperPoint = (thisPoint + nextPoint)*0.5f + new Vector3(0.0f, 1.0f, 0.0f);

            Plane sidePlane = new Plane(thisPoint, nextPoint, upperPoint);
            Vector3 fenceWorldCenter = transform.TransformPoint(fenceCenter);

            Vector3 centerToSide = fenceWorldCenter - thisPoint;

            // Flipping makes each side normal point toward the centre. For a convex ring of posts,
            // a point inside the area then lies on the positive side of every side plane.
            if (Vector3.Dot(sidePlane.normal, centerToSide) < 0.0f)
            {
                sidePlane.normal = -sidePlane.normal;
                sidePlane.distance = -sidePlane.distance;
            }

            BoundingWorldPlanes.Add(sidePlane);
        }

        // The caps also face inward. Normal (0,-1,0) with distance top puts the plane at world y =
        // origin y + BoundingTop, and normal (0,1,0) with the negated distance puts it at origin y
        // + BoundingBottom. The list ends up as n side planes, then top, then bottom.
        BoundingWorldPlanes.Add(new Plane(new Vector3(0.0f, -1.0f, 0.0f), transform.position.y + BoundingTop));
        BoundingWorldPlanes.Add(new Plane(new Vector3(0.0f, 1.0f, 0.0f), -(transform.position.y + BoundingBottom)));

        // Build bounding volumes
        BoundingVolumePoints.Clear();

        for (int index = 0; index < positions.Count - 1; index++)
        {
            // Points come in pairs per post, top then bottom, using BoundingTop and BoundingBottom
            // directly as local y, while the planes add them to the world y of the origin.
            BoundingVolumePoints.Add(new Vector3(positions[index].x, BoundingTop, positions[index].z));
            BoundingVolumePoints.Add(new Vector3(positions[index].x, BoundingBottom, positions[index].z));
        }

        // The containing sphere is computed from the local corner points, so its centre is in
        // local space, matching the local gizmo matrix it is drawn with.
        BoundingSphereRadius = MathUtilities.CalculateContainingSphere(BoundingVolumePoints, out BoundingSphereCenter);
    }

    /// <summary>
    /// Friendly and Enemy each pick their own post material, fence material and particle colour,
    /// and every other mode falls back to the Neutral set.
    /// </summary>
    protected override void OnTeamColorize(TeamDisplayModes teamDisplayMode)
    {
        Material postMaterial = PostMaterialNeutral;
        if (teamDisplayMode == TeamDisplayModes.Friendly)
        {
            postMaterial = PostMaterialFriendly;
        }
        else if (teamDisplayMode == TeamDisplayModes.Enemy)
        {
            postMaterial = PostMaterialEnemy;
        }

        List<MeshRenderer> postMeshRenderers = GetPostMeshRenderers();
        foreach (MeshRenderer postMeshRenderer in postMeshRenderers)
        {
            postMeshRenderer.sharedMaterial = postMaterial;
        }

        Material fenceMaterial = FenceMaterialNeutral;
        if (teamDisplayMode == TeamDisplayModes.Friendly)
        {
            fenceMaterial = FenceMaterialFriendly;
        }
        else if (teamDisplayMode == TeamDisplayModes.Enemy)
        {
            fenceMaterial = FenceMaterialEnemy;
        }

        Color particleColor = ParticlesColorNeutral;
        if (teamDisplayMode == TeamDisplayModes.Friendly)
        {
            particleColor = ParticlesColorFriendly;
        }
        else if (teamDisplayMode == TeamDisplayModes.Enemy)
        {
            particleColor = ParticlesColorEnemy;
        }

        // Fence visuals live on a direct child named "Fence", which is expected to carry a
        // MeshRenderer, a ParticleAnimator and a ParticleEmitter. Without that child only the
        // posts are recoloured.
        Transform fenceTransform = transform.Find("Fence");
        if (fenceTransform != null)
        {
            MeshRenderer fenceRenderer = fenceTransform.GetComponent<MeshRenderer>();
            ParticleAnimator fenceParticleAnimator = fenceTransform.GetComponent<ParticleAnimator>();
            ParticleEmitter fenceParticleEmitter = fenceTransform.GetComponent<ParticleEmitter>();

            fenceRenderer.sharedMaterial = fenceMaterial;

            // Only RGB is replaced, and each key keeps its own alpha so the fade over the
            // particle's life stays intact. The array is then assigned back through the property.
            Color[] particleColors = fenceParticleAnimator.colorAnimation;
            for (int index = 0; index < particleColors.Length; index++)
            {
                particleColors[index] = new Color(particleColor.r, particleColor.g, particleColor.b, particleColors[index].a);
            }

            fenceParticleAnimator.colorAnimation = particleColors;

            if (teamDisplayMode == TeamDisplayModes.Neutral && HideParticlesWhenNeutral)
            {
                fenceParticleEmitter.emit = false;
            }
            else
            {
                fenceParticleEmitter.emit = true;
            }
        }
    }

    public List<MeshRenderer> GetPostMeshRenderers()
    {
        MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
        // Posts are any renderers in this hierarchy whose name contains "SM_Pad_Post", sorted by
        // name, so the first name becomes the starting post in RebuildFence.
        List<MeshRenderer> postRenderers = meshRenderers.Where(o => o.name.Contains("SM_Pad_Post")).OrderBy(o => o.name).ToList();

        return postRenderers;
    }

    public void OnDrawGizmosSelected()
    {
        Gizmos.matrix = transform.localToWorldMatrix;

        if (ShowBoundingVolume || ShowBoundingPlanes)
        {
            // If the derived data is empty, the fence is rebuilt and this pass draws nothing; the
            // next repaint draws the result.
            if (BoundingVolumePoints.Count == 0 || BoundingWorldPlanes.Count == 0)
            {
                RebuildFence();
                return;
            }
        }

        if (ShowBoundingVolume)
        {
            Gizmos.color = new Color(0.0f, 1.0f, 1.0f, 0.7f);

            // The index steps through post pairs: index and index+1 are the top and bottom of one
            // post, and index+2 and index+3 are those of the next. It draws the near vertical, the
            // top and bottom edges and the far vertical, plus a ray along that side plane's
            // normal. The segment back to the first post is drawn after the loop.
            for (int index = 0; index < BoundingVolumePoints.Count - 2; index += 2)
            {
                Gizmos.DrawLine(BoundingVolumePoints[index], BoundingVolumePoints[index + 1]);
                Gizmos.DrawLine(BoundingVolumePoints[index], BoundingVolumePoints[index + 2]);
                Gizmos.DrawLine(BoundingVolumePoints[index + 1], BoundingVolumePoints[index + 3]);
                Gizmos.DrawLine(BoundingVolumePoints[index + 2], BoundingVolumePoints[index + 3]);
                Gizmos.DrawRay((BoundingVolumePoints[index] + BoundingVolumePoints[index + 2]) * 0.5f, BoundingWorldPlanes[index / 2].normal);
            }

            Gizmos.DrawLine(BoundingVolumePoints[0], BoundingVolumePoints[BoundingVolumePoints.Count - 2]);
            Gizmos.DrawLine(BoundingVolumePoints[1], BoundingVolumePoints[BoundingVolumePoints.Count - 1]);
            // Count-3 selects the last side plane, skipping the top and bottom planes appended
            // after the sides.
            Gizmos.DrawRay((BoundingVolumePoints[0] + BoundingVolumePoints[BoundingVolumePoints.Count - 2]) * 0.5f, BoundingWorldPlanes[BoundingWorldPlanes.Count-3].normal);
        }

        if (ShowApproximateBoundingSphere)
        {
            Gizmos.color = new Color(0.0f, 1.0f, 1.0f, 0.1f);
            Gizmos.DrawSphere(BoundingSphereCenter, BoundingSphereRadius);

            Gizmos.color = new Color(0.0f, 1.0f, 1.0f, 0.3f);
            Gizmos.DrawWireSphere(BoundingSphereCenter, BoundingSphereRadius);
        }

        if (ShowBoundingPlanes)
        {
            // The planes are stored in world space, so the local gizmo matrix is reset before
            // drawing them.
            Gizmos.matrix = Matrix4x4.identity;
            Gizmos.color = new Color(1.0f, 0.7f, 0.0f, 0.7f);
            foreach (var plane in BoundingWorldPlanes)
            {
                GizmosUtilities.DrawPlane(plane, 100.0f);
            }
        }

    }
}
