using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Various Mesh utilities
/// </summary>
public class MeshUtilities
{
    /// <summary>
    /// This private class holds information about a bone so it does not have to be 
    /// looked up repetitively
    /// </summary>
    private class BoneInfo
    {
        /// <summary>
        /// The bone's name, matched across skeletons; matching is by name only.
        /// </summary>
        public string Name;
        public int Index;
        public Matrix4x4 BindPose;
        /// <summary>
        /// Only filled for bones matched in the original. It maps part mesh space to original mesh
        /// space for this bone.
        /// </summary>
        public Matrix4x4 XFormToOriginalBindPose;
        public BoneInfo OriginalBone;
        /// <summary>
        /// False when the bone has no namesake in the original skeleton.
        /// </summary>
        public bool ExistsInOriginal;
    }

    /// <summary>
    /// This is a method which maps bones from a source mesh over to the original mesh, which is used
    /// to fix up the results so that they work well.
    /// </summary>
    public static Mesh CreateCompatibleMesh(SkinnedMeshRenderer sourceRenderer, SkinnedMeshRenderer originalRenderer, bool removeVerticesForMissingBones)
    {
        //Create bone remap table with the ORIGINAL bones
        Dictionary<string, BoneInfo> originalBoneInfoTable = new Dictionary<string, BoneInfo>();
        List<BoneInfo> originalBoneInfos = new List<BoneInfo>();
        for (int index = 0; index < originalRenderer.bones.Length; ++index)
        {
            Transform bone = originalRenderer.bones[index];
            BoneInfo info = new BoneInfo();

            info.Index = index;
            info.Name = bone.name;
            info.BindPose = originalRenderer.sharedMesh.bindposes[index];
            // Dictionary.Add throws on a duplicate key, so the original skeleton must not contain
            // two bones with the same name.
            originalBoneInfoTable.Add(info.Name, info);
            originalBoneInfos.Add(info);
        }

        //Create bone remap table with the SOURCE bones
        Dictionary<string, BoneInfo> sourceBoneInfoTable = new Dictionary<string, BoneInfo>();
        List<BoneInfo> sourceBoneInfos = new List<BoneInfo>();
        for (int index = 0; index < sourceRenderer.bones.Length; ++index)
        {
            Transform bone = sourceRenderer.bones[index];
            BoneInfo info = new BoneInfo();

            info.Index = index;
            info.Name = bone.name;
            info.BindPose = sourceRenderer.sharedMesh.bindposes[index];
            // Source bone names must also be unique or Add throws.
            sourceBoneInfoTable.Add(info.Name, info);
            sourceBoneInfos.Add(info);
        }

        //Find out which bones are really used by the source mesh
        bool[] boneIsUsed = new bool[sourceRenderer.bones.Length];
        BoneWeight[] sourceBoneWeights = sourceRenderer.sharedMesh.boneWeights;
        foreach (BoneWeight weight in sourceBoneWeights)
        {
            // All four slots are marked, including those with zero weight, so an unused slot index
            // counts as a use.
            boneIsUsed[weight.boneIndex0] = true;
            boneIsUsed[weight.boneIndex1] = true;
            boneIsUsed[weight.boneIndex2] = true;
            boneIsUsed[weight.boneIndex3] = true;
        }

        bool[] boneExistsInOriginal = new bool[sourceRenderer.bones.Length];
        int[] originalBoneIndex = new int[sourceRenderer.bones.Length];
        Matrix4x4[] sourceBindPoses = (Matrix4x4[])originalRenderer.sharedMesh.bindposes.Clone();
        originalRenderer.sharedMesh.bindposes.CopyTo(sourceBindPoses, 0);

        //Go through our bones, and swap out any bones that match our originals
        for (int index = 0; index < sourceRenderer.bones.Length; ++index)
        {
            Transform bone = sourceRenderer.bones[index];
            string boneName = bone.name;

            //Does the original bone NOT exist?
            if (!originalBoneInfoTable.ContainsKey(boneName))
            {
                //Only if this bone is used by the source mesh should we fail
                if (boneIsUsed[index])
                {
                    if (removeVerticesForMissingBones)
                    {
                        //Vertices can't be removed just yet because a second pass
                        //must be done to ensure that the deleted vertices are not
                        //used by any sub-meshes
                    }
                    else
                    {
                        throw new ApplicationException("The source mesh uses a bone [" + boneName + "] that does NOT exist in the original renderer mesh");
                    }
                }
                else
                {
                    //Remap this bone to the base (first) bone in the original
                    originalBoneIndex[index] = 0;
                }
            }
            else
            {
                //We found a matching source bone for an original one
                boneExistsInOriginal[index] = true;
                BoneInfo originalInfo = originalBoneInfoTable[boneName];
                // The source bind pose is written into the slot of the matching original bone. The
                // output bind pose array then follows the original bone order that the remapped
                // weights index into.
                sourceBindPoses[originalInfo.Index] = sourceRenderer.sharedMesh.bindposes[index];
                originalBoneIndex[index] = originalInfo.Index;
            }
        }

        //Make a copy of the source mesh
        Mesh originalMesh = sourceRenderer.sharedMesh;
        Vector3[] vertices = (Vector3[])originalMesh.vertices.Clone();
        BoneWeight[] weights = (BoneWeight[])originalMesh.boneWeights.Clone();
        Color[] colours = (Color[])originalMesh.colors.Clone();
        Vector3[] normals = (Vector3[])originalMesh.normals.Clone();
        Vector4[] tangents = (Vector4[])originalMesh.tangents.Clone();
        int[] triangles = (int[])originalMesh.triangles.Clone();
        Vector2[] uvs = (Vector2[])originalMesh.uv.Clone();
        Vector2[] uvs2 = (Vector2[])originalMesh.uv2.Clone();
        Vector2[] uvs3 = (Vector2[])originalMesh.uv2.Clone();
        bool[] keepVertexIndex = null;
        int[] vertexRemap = null;

        //We can now remove the vertices that we don't need, if requested
        if (removeVerticesForMissingBones)
        {
            int newVertexCount = 0;
            keepVertexIndex = new bool[vertices.Length];
            vertexRemap = new int[vertices.Length];

            //First we mark the vectors to keep
            for (int index = 0; index < vertices.Length; ++index)
            {
                // A vertex is kept only if all four of its bone indices exist in the original,
                // including slots whose weight is zero.
                if (boneExistsInOriginal[weights[index].boneIndex0] &&
                    boneExistsInOriginal[weights[index].boneIndex1] &&
                    boneExistsInOriginal[weights[index].boneIndex2] &&
                    boneExistsInOriginal[weights[index].boneIndex3])
                {
                    keepVertexIndex[index] = true;
                    // vertexRemap is only meaningful where keepVertexIndex is true. Example: keep
                    // flags T,F,T give remap 0,-,1.
                    vertexRemap[index] = newVertexCount;
                    ++newVertexCount;
                }
            }

            //Then resize out arrays while leaving out unwanted vertex information
            vertices = TrimVertexArray<Vector3>(vertices, keepVertexIndex, newVertexCount);
            // Optional channels come back empty when the mesh lacks them, and they stay empty
            // rather than being sized to newVertexCount.
            if (weights.Length > 0)
                weights = TrimVertexArray<BoneWeight>(weights, keepVertexIndex, newVertexCount);
            if (colours.Length > 0)
                colours = TrimVertexArray<Color>(colours, keepVertexIndex, newVertexCount);
            if (normals.Length > 0)
                normals = TrimVertexArray<Vector3>(normals, keepVertexIndex, newVertexCount);
            if (tangents.Length > 0)
                tangents = TrimVertexArray<Vector4>(tangents, keepVertexIndex, newVertexCount);
            if (uvs.Length > 0)
                uvs = TrimVertexArray<Vector2>(uvs, keepVertexIndex, newVertexCount);
            if (uvs2.Length > 0)
                uvs2 = TrimVertexArray<Vector2>(uvs2, keepVertexIndex, newVertexCount);
            if (uvs3.Length > 0)
                uvs3 = TrimVertexArray<Vector2>(uvs3, keepVertexIndex, newVertexCount);

            //We also need to update the mesh's triangle array to reflect the vertex remapping
            triangles = TrimSubmeshTriangles(triangles, keepVertexIndex, vertexRemap);
        }

        //Remap our bone indices to the original bones
        for (int w = 0; w < weights.Length; ++w)
        {
            // originalBoneIndex is indexed by source bone, so this has to run on the weights of
            // the already trimmed vertex set.
            weights[w].boneIndex0 = originalBoneIndex[weights[w].boneIndex0];
            weights[w].boneIndex1 = originalBoneIndex[weights[w].boneIndex1];
            weights[w].boneIndex2 = originalBoneIndex[weights[w].boneIndex2];
            weights[w].boneIndex3 = originalBoneIndex[weights[w].boneIndex3];
        }

        //Finally we can cobble together our new mesh
        Mesh newMesh = new Mesh();
        newMesh.vertices = vertices;
        newMesh.bindposes = sourceBindPoses;
        newMesh.boneWeights = weights;
        // Bounds are copied from the source rather than recomputed.
        newMesh.bounds = originalMesh.bounds;
        newMesh.colors = colours;
        newMesh.hideFlags = originalMesh.hideFlags;
        newMesh.name = originalMesh.name;
        newMesh.normals = normals;
        newMesh.tangents = tangents;
        newMesh.triangles = triangles;
        newMesh.subMeshCount = originalMesh.subMeshCount;
        for (int s = 0; s < originalMesh.subMeshCount; ++s)
            newMesh.SetTriangles(TrimSubmeshTriangles(originalMesh.GetTriangles(s), keepVertexIndex, vertexRemap), s);
        newMesh.uv = uvs;
        newMesh.uv2 = uvs2;
        newMesh.uv2 = uvs3;

        return newMesh;
    }

    private static int[] TrimSubmeshTriangles(int[] sourceTriangles, bool[] keepLookup, int[] remap)
    {
        if (keepLookup == null)
            return sourceTriangles;
        List<int> retVal = new List<int>(sourceTriangles.Length);
        for (int t = 0; t < sourceTriangles.Length; t += 3)
        {
            // A triangle survives only if all three corners survive. Any triangle touching a
            // dropped vertex is discarded rather than left with a dangling index.
            if (keepLookup[sourceTriangles[t]] && keepLookup[sourceTriangles[t + 1]] && keepLookup[sourceTriangles[t + 2]])
            {
                retVal.Add(remap[sourceTriangles[t]]);
                retVal.Add(remap[sourceTriangles[t + 1]]);
                retVal.Add(remap[sourceTriangles[t + 2]]);
            }
        }
        return retVal.ToArray();
    }

    /// <summary>
    /// Compacts a per-vertex array to the entries whose flag is set, keeping their order.
    /// keepLookup must be at least as long as sourceItems. numToKeep must equal the number of true
    /// flags, or writing overruns the result or leaves default entries at its end.
    /// </summary>
    private static TItem[] TrimVertexArray<TItem>(TItem[] sourceItems, bool[] keepLookup, int numToKeep)
    {
        int outIndex = 0;
        TItem[] retVal = new TItem[numToKeep];
        for (int index = 0; index < sourceItems.Length; ++index)
        {
            if (keepLookup[index]) 
            {
                retVal[outIndex] = sourceItems[index];
                ++outIndex;
            }
        }

        return retVal;
    }

    /// <summary>
    /// This private class is used to build up the submeshes of a common mesh
    /// </summary>
    private class SubmeshData
    {
        /// <summary>
        /// Triangles are global indices into the combined vertex list.
        /// </summary>
        public Material Material;
        public List<int> Triangles = new List<int>();
    };

    /// <summary>
    /// Combines the skinned mesh renderers of the parts.  This is used for a few things
    /// (like allowing the parts to be linked to a common skeleton, and making the original skinned
    /// mesh renderer compatible with elements meant for it
    /// </summary>
    /// <param name="parts">The prefabs from which to take the meshes</param>
    /// <param name="originalSMR">The original skinned mesh renderer, which will be replaced
    /// by a synthetically created mesh</param>
    /// <param name="removeVerticesForMissingBones">True to remove any problematic vertices, false to fail if one is encountered</param>
    /// <param name="partsNeedInstantiation">True if the caller needs to instantiate the assets while
    /// using them (this is more memory-intensive), or false if the instantiation has already been done</param>
    public static void CombineSkinnedRenderers(GameObject[] parts, SkinnedMeshRenderer originalSMR, bool removeVerticesForMissingBones, bool partsNeedInstantiation)
    {
        // partMeshes and partRenderers stay index-aligned; the second pass reads both by the same
        // index.
        List<Mesh> partMeshes = new List<Mesh>(parts.Length);
        List<SkinnedMeshRenderer> partRenderers = new List<SkinnedMeshRenderer>(parts.Length);

        //We use this list to destroy instantiated objects, if required
        List<GameObject> instantiatedParts = new List<GameObject>();

        //First, make a first, pass alist of all the parts we want to combine
        foreach (GameObject gameObjectPart in parts)
        {
            // With instantiation, every object is tracked in instantiatedParts for destruction at
            // the end. Otherwise the list just holds the caller's objects.
            GameObject gameObject = partsNeedInstantiation ? GameObject.Instantiate(gameObjectPart) as GameObject : gameObjectPart;
            instantiatedParts.Add(gameObject);

            //Grab the SMR
            SkinnedMeshRenderer partRenderer = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
            if (partRenderer == null)
            {
                throw new ApplicationException("The source part [" + gameObject.name + "] has NO SkinnedMeshRenderer!");
            }
            partRenderers.Add(partRenderer);

            //Grab the mesh
            Mesh partMesh = partRenderer.sharedMesh;
            if (partMesh == null)
            {
                throw new ApplicationException("The source part [" + gameObject.name + "] has NO shared mesh!");
            }
            partMeshes.Add(partMesh);
        }

        //Create bone remap table with the ORIGINAL bones
        Dictionary<string, BoneInfo> originalBoneInfoTable = new Dictionary<string, BoneInfo>();
        List<BoneInfo> originalBoneInfos = new List<BoneInfo>();
        Transform[] originalBones = originalSMR.bones;
        Matrix4x4[] originalBindPojnts = originalSMR.sharedMesh.bindposes;
        for (int index = 0; index < originalBones.Length; ++index)
        {
            Transform bone = originalBones[index];
            BoneInfo info = new BoneInfo();

            info.Index = index;
            info.Name = bone.name;
            info.BindPose = originalBindPojnts[index];
            // Dictionary.Add throws if two original bones share a name.
            originalBoneInfoTable.Add(info.Name, info);
            originalBoneInfos.Add(info);
        }

        //Calculate the total number of vertices we have to deal with
        int totalVertices = 0;
        foreach (Mesh partMesh in partMeshes)
        {
            totalVertices += partMesh.vertexCount;
        }

        //Next we go over all the sets of data we're given, collecting the various information
        List<Vector3> vertices = new List<Vector3>(totalVertices);
        List<BoneWeight> weights = new List<BoneWeight>(totalVertices);
        List<UnityEngine.Color> colours = new List<UnityEngine.Color>(totalVertices);
        List<Vector3> normals = new List<Vector3>(totalVertices);
        List<Vector4> tangents = new List<Vector4>(totalVertices);
        List<Vector2> uv = new List<Vector2>(totalVertices);
        List<Vector2> uv2 = new List<Vector2>(totalVertices);
        bool customUvCoords = false;

        UnityEngine.Bounds bounds = new UnityEngine.Bounds();

        //We build up our submesh information in this variable
        List<SubmeshData> submeshes = new List<SubmeshData>();
        for (int index = 0; index < partRenderers.Count; ++index)
        {
            SkinnedMeshRenderer partRenderer = partRenderers[index];
            Mesh partMesh = partMeshes[index];
            bool performBonePoseChanges = false;

            //Create a bone lookup table for this part
            Transform[] partBones = partRenderer.bones;
            Matrix4x4[] partBindPoses = partMesh.bindposes;

            //Error checking
            if (partBindPoses == null)
                throw new ApplicationException("The source mesh [" + partRenderer.name + "] has NO bind poses!");
            // Each bone needs a bind pose at the same index, since bones and bind poses are looked
            // up by one shared index.
            if (partBindPoses.Length != partBones.Length)
                throw new ApplicationException("The source mesh [" + partRenderer.name + "] has mismatched bones & bind poses [Bones: " + partBones.Length + "][BindPoses: " + partBindPoses.Length + "]");

            Dictionary<string, BoneInfo> partBoneInfoTable = new Dictionary<string, BoneInfo>();
            List<BoneInfo> partBoneInfos = new List<BoneInfo>();

            //Build up a list of the matching scheme from the parts to the original mesh
            for (int boneIndex = 0; boneIndex < partBones.Length; ++boneIndex)
            {
                //Create our bone info that describes the bones
                Transform partBone = partBones[boneIndex];
                BoneInfo partBoneInfo = new BoneInfo();

                partBoneInfo.Index = boneIndex;
                partBoneInfo.Name = partBone.name;
                partBoneInfo.BindPose = partBindPoses[boneIndex];

                //Whever we can, we replace the part bone with an equivalent on in the original mesh
                if (originalBoneInfoTable.ContainsKey(partBoneInfo.Name))
                {
                    partBoneInfo.ExistsInOriginal = true;
                    partBoneInfo.OriginalBone = originalBoneInfoTable[partBoneInfo.Name];
                    // Bind pose maps mesh space into bone space, so this product takes a part
                    // vertex into the bone's space with the part's bind pose and back out with the
                    // original's. Skinning the result with the original bind pose lands it where
                    // the part's own bind pose would have.
                    partBoneInfo.XFormToOriginalBindPose = partBoneInfo.OriginalBone.BindPose.inverse * partBoneInfo.BindPose;

                    //Decide whether to remap the bones
                    if (partBoneInfo.OriginalBone.BindPose != partBoneInfo.BindPose)
                    {
                        performBonePoseChanges = true;
                    }
                }
                else
                {
                    //We didn't find the matching bone
                    if (removeVerticesForMissingBones)
                    {
                        //We'll get rid of any bones that fail to find original equivalent
                        partBoneInfo.ExistsInOriginal = false;
                        partBoneInfo.OriginalBone = null;
                    }
                    else
                    {
                        throw new ApplicationException("The source mesh [" + partRenderer.name + "] uses a bone [" + partBoneInfo.Name + "] that does NOT exist in the original renderer mesh");
                    }
                }

                // Two bones with one name in the same part also throw here.
                partBoneInfoTable.Add(partBoneInfo.Name, partBoneInfo);
                partBoneInfos.Add(partBoneInfo);
            }

            //
            // Copy the mesh data data
            //

            //Make a copy of the part mesh
            Vector3[] partVertices = (Vector3[])partMesh.vertices.Clone();
            BoneWeight[] partWeights = (BoneWeight[])partMesh.boneWeights.Clone();
            UnityEngine.Color[] partColours = (Color[])partMesh.colors.Clone();
            Vector3[] partNormals = (Vector3[])partMesh.normals.Clone();
            Vector4[] partTangents = (Vector4[])partMesh.tangents.Clone();
            Vector2[] partUv = (Vector2[])partMesh.uv.Clone();
            Vector2[] partUv2;
            if (partMesh.uv2.Length > 0)
            {
                partUv2 = (Vector2[])partMesh.uv2.Clone();
                customUvCoords = true;
            }
            else
            {
                // The uv fallback keeps partUv2 the same length as the vertices, so later parts'
                // uv2 data lines up.
                partUv2 = (Vector2[])partMesh.uv.Clone();
            }

            //Update the bounds
            bounds.Encapsulate(partMesh.bounds);

            //
            //We can now remove the vertices that we don't need, if requested
            //
            bool[] keepVertexIndex = new bool[partVertices.Length];
            int[] vertexRemap = new int[partVertices.Length];
            if (removeVerticesForMissingBones)
            {
                int newVertexCount = 0;

                //First we mark the vectors to keep
                for (int vertexIndex = 0; vertexIndex < partVertices.Length; ++vertexIndex)
                {
                    if (partBoneInfos[partWeights[vertexIndex].boneIndex0].ExistsInOriginal &&
                        partBoneInfos[partWeights[vertexIndex].boneIndex1].ExistsInOriginal &&
                        partBoneInfos[partWeights[vertexIndex].boneIndex2].ExistsInOriginal &&
                        partBoneInfos[partWeights[vertexIndex].boneIndex3].ExistsInOriginal)
                    {
                        keepVertexIndex[vertexIndex] = true;
                        vertexRemap[vertexIndex] = newVertexCount;
                        ++newVertexCount;
                    }
                }

                //Then resize out arrays while leaving out unwanted vertex information
                partVertices = TrimVertexArray<Vector3>(partVertices, keepVertexIndex, newVertexCount);
                if (partWeights.Length > 0)
                    partWeights = TrimVertexArray<BoneWeight>(partWeights, keepVertexIndex, newVertexCount);
                if (partColours.Length > 0)
                    partColours = TrimVertexArray<Color>(partColours, keepVertexIndex, newVertexCount);
                if (partNormals.Length > 0)
                    partNormals = TrimVertexArray<Vector3>(partNormals, keepVertexIndex, newVertexCount);
                if (partTangents.Length > 0)
                    partTangents = TrimVertexArray<Vector4>(partTangents, keepVertexIndex, newVertexCount);
                if (partUv.Length > 0)
                    partUv = TrimVertexArray<Vector2>(partUv, keepVertexIndex, newVertexCount);
                if (partUv2.Length > 0)
                    partUv2 = TrimVertexArray<Vector2>(partUv2, keepVertexIndex, newVertexCount);
            }

            //
            //Perform any bone pose corrections
            //
            if (performBonePoseChanges)
            { //We only need to correct for poses if they're not the same

                //Go through each vertex replacing it with a correct for pose vertex
                for (int vertexIndex = 0; vertexIndex < partVertices.Length; ++vertexIndex)
                {
                    BoneWeight sourceWeight = partWeights[vertexIndex];
                    BoneInfo sourceBone0Info = partBoneInfos[sourceWeight.boneIndex0];
                    BoneInfo sourceBone1Info = partBoneInfos[sourceWeight.boneIndex1];
                    BoneInfo sourceBone2Info = partBoneInfos[sourceWeight.boneIndex2];
                    BoneInfo sourceBone3Info = partBoneInfos[sourceWeight.boneIndex3];

                    Vector3 vertex = partVertices[vertexIndex];
                    // Each influencing bone gives its own corrected position, blended by the skin
                    // weights. A vertex with weight0 = 1 on one bone moves by exactly that bone's
                    // correction. Weights summing to less than 1 would pull the vertex toward the
                    // origin.
                    partVertices[vertexIndex] =
                        (sourceWeight.weight0 * sourceBone0Info.XFormToOriginalBindPose.MultiplyPoint(vertex)) +
                        (sourceWeight.weight1 * sourceBone1Info.XFormToOriginalBindPose.MultiplyPoint(vertex)) +
                        (sourceWeight.weight2 * sourceBone2Info.XFormToOriginalBindPose.MultiplyPoint(vertex)) +
                        (sourceWeight.weight3 * sourceBone3Info.XFormToOriginalBindPose.MultiplyPoint(vertex));

                    //And finally the normal...
                    if (partNormals.Length > 0)
                    {
                        Vector3 normal = partNormals[vertexIndex];
                        // MultiplyVector leaves out translation, so only the rotation and scale
                        // part of each correction touches the normal. The blended normal is not
                        // renormalized here.
                        partNormals[vertexIndex] =
                            (sourceWeight.weight0 * sourceBone0Info.XFormToOriginalBindPose.MultiplyVector(normal)) +
                            (sourceWeight.weight1 * sourceBone1Info.XFormToOriginalBindPose.MultiplyVector(normal)) +
                            (sourceWeight.weight2 * sourceBone2Info.XFormToOriginalBindPose.MultiplyVector(normal)) +
                            (sourceWeight.weight3 * sourceBone3Info.XFormToOriginalBindPose.MultiplyVector(normal));
                    }
                }
            }

            //Remap our bone indices to the original bones
            for (int w = 0; w < partWeights.Length; ++w)
            {
                // Runs after the pose correction above, which still needs the part's own bone
                // indices to look up per-bone corrections.
                partWeights[w].boneIndex0 = partBoneInfos[partWeights[w].boneIndex0].OriginalBone.Index;
                partWeights[w].boneIndex1 = partBoneInfos[partWeights[w].boneIndex1].OriginalBone.Index;
                partWeights[w].boneIndex2 = partBoneInfos[partWeights[w].boneIndex2].OriginalBone.Index;
                partWeights[w].boneIndex3 = partBoneInfos[partWeights[w].boneIndex3].OriginalBone.Index;
            }

            //
            //Create an appropriate set of sub-meshes for each material in the part
            //
            for (int subMeshIndex = 0; subMeshIndex < partMesh.subMeshCount; ++subMeshIndex)
            {
                int[] partTriangles = partMesh.GetTriangles(subMeshIndex);
                // Requires at least as many shared materials as submeshes, or indexing throws.
                Material openMaterial = partRenderer.sharedMaterials[subMeshIndex];

                //Remove vertices if requested (we need to remove triangles that connect to those vertices)
                if (removeVerticesForMissingBones)
                {
                    partTriangles = TrimSubmeshTriangles(partTriangles, keepVertexIndex, vertexRemap);
                }

                //Add to the current vertex index, since this mesh will be appended to the others
                for (int t = 0; t < partTriangles.Length; ++t)
                {
                    // The offset must be the vertex count before this part's vertices are appended
                    // further down; moving the AddRange above this loop would shift every index by
                    // the part's own size. Example: if earlier parts hold 100 vertices, this
                    // part's vertex 0 becomes index 100.
                    partTriangles[t] += vertices.Count;
                }

                //Add this submesh to our builder
                bool added = false;
                foreach (SubmeshData submesh in submeshes)
                {
                    // Unity's == on Material compares object identity. Parts sharing the same
                    // material asset go into one submesh, which keeps exactly one material slot
                    // per distinct material.
                    if (submesh.Material == openMaterial)
                    {
                        submesh.Triangles.AddRange(partTriangles);
                        added = true;
                    }
                }

                //Didn't find a compatible one?  Create a new sub-mesh
                if (!added)
                {
                    SubmeshData newData = new SubmeshData();
                    newData.Material = openMaterial;
                    newData.Triangles.AddRange(partTriangles);
                    submeshes.Add(newData);
                }
            } //End of subMeshIndex processing

            //
            //Add the data vectors for the mesh
            //
            vertices.AddRange(partVertices);
            weights.AddRange(partWeights);
            colours.AddRange(partColours);
            normals.AddRange(partNormals);
            tangents.AddRange(partTangents);
            uv.AddRange(partUv);
            uv2.AddRange(partUv2);

            // Encapsulating the same bounds again leaves the result unchanged.
            bounds.Encapsulate(partMesh.bounds);
        }

        //We destroy any objects we created as part of this process
        if (partsNeedInstantiation)
        {
            foreach (GameObject part in instantiatedParts)
            {
                GameObject.DestroyImmediate(part);
            }
        }

        //
        //Create a new mesh from the components
        // 
        Mesh newMesh = new Mesh();
        newMesh.vertices = vertices.ToArray();
        // The combined mesh uses the original skeleton's bind poses and bone order, which the
        // remapped weights index into.
        newMesh.bindposes = originalBindPojnts;
        newMesh.boneWeights = weights.ToArray();
        newMesh.bounds = bounds;
        // Unity rejects per-vertex channels whose length differs from the vertex count. Colours
        // are kept only when every appended vertex supplied one and are cleared otherwise.
        if (colours.Count == vertices.Count) newMesh.colors = colours.ToArray();
        else newMesh.colors = new Color[0];
        newMesh.name = originalSMR.name;
        if (normals.Count == vertices.Count) newMesh.normals = normals.ToArray();
        if (tangents.Count == vertices.Count) newMesh.tangents = tangents.ToArray();
        newMesh.uv = uv.ToArray();
        // Parts without uv2 contribute their uv as filler so the list stays aligned with the
        // vertices. It is assigned only if at least one mesh had real uv2.
        if (customUvCoords)
            newMesh.uv2 = uv2.ToArray();
        // Must be set before SetTriangles, which only accepts indices below subMeshCount.
        newMesh.subMeshCount = submeshes.Count;

        //Add submeshes to the new mesh
        Material[] finalMaterials = new Material[submeshes.Count];
        for (int index = 0; index < submeshes.Count; ++index)
        {
            SubmeshData submesh = submeshes[index];
            // Triangle indices are already global offsets into the combined vertex array.
            newMesh.SetTriangles(submesh.Triangles.ToArray(), index);
            finalMaterials[index] = submesh.Material;
        }

        //
        // Finally, assign this new mesh to the original SMR
        //
        originalSMR.sharedMesh = newMesh;
        // Materials are assigned in submesh order, so slot i draws submesh i.
        originalSMR.sharedMaterials = finalMaterials;
    }

    /// <summary>
    /// Combines mesh renderers into the original skinned mesh renderer, each one bound to a single bone.
    /// This is used for a few things (like allowing the parts to be linked to a common skeleton, and
    /// making the original skinned mesh renderer compatible with elements meant for it
    /// </summary>
    /// <param name="meshRenderers">The objects holding the meshes, keyed by the name of the bone they attach to</param>
    /// <param name="originalSMR">The original skinned mesh renderer, which will be replaced
    /// by a synthetically created mesh</param>
    /// <param name="removeVerticesForMissingBones">True to remove any problematic vertices, false to fail if one is encountered</param>
    public static void CombineMeshRenderers(Dictionary<string,GameObject> meshRenderers, SkinnedMeshRenderer originalSMR, bool removeVerticesForMissingBones)
    {
        List<Mesh> partMeshes = new List<Mesh>(meshRenderers.Count);
        List<MeshRenderer> partRenderers = new List<MeshRenderer>(meshRenderers.Count);
        // Holds the bone name for each part at the same index as partRenderers and partMeshes,
        // since the dictionary is enumerated once.
        List<string> partsByBoneName = new List<string>();

        //Create bone remap table with the ORIGINAL bones
        Dictionary<string, BoneInfo> originalBoneInfoTable = new Dictionary<string, BoneInfo>();
        List<BoneInfo> originalBoneInfos = new List<BoneInfo>();
        Transform[] originalBones = originalSMR.bones;
        Matrix4x4[] originalBindPojnts = originalSMR.sharedMesh.bindposes;
        for (int index = 0; index < originalBones.Length; ++index)
        {
            Transform bone = originalBones[index];
            BoneInfo info = new BoneInfo();

            info.Index = index;
            info.Name = bone.name;
            info.BindPose = originalBindPojnts[index];
            // Bone names must be unique in the original skeleton or Add throws.
            originalBoneInfoTable.Add(info.Name, info);
            originalBoneInfos.Add(info);
        }

        //First, make a first, pass alist of all the parts we want to combine
        foreach (KeyValuePair<string,GameObject> kvpPart in meshRenderers)
        {

            GameObject gameObject = kvpPart.Value;

            //Grab the renderer
            MeshRenderer partRenderer = gameObject.GetComponentInChildren<MeshRenderer>();
            if (partRenderer == null)
            {
                throw new ApplicationException("The source part [" + gameObject.name + "] has NO MeshRenderer!");
            }
            partRenderers.Add(partRenderer);

            //Grab the mesh
            MeshFilter meshFilter = gameObject.GetComponentInChildren<MeshFilter>();
            if (meshFilter == null)
            {
                throw new ApplicationException("The source part [" + gameObject.name + "] has NO MeshFilter!");
            }
            partMeshes.Add(meshFilter.sharedMesh);
            partsByBoneName.Add(kvpPart.Key);
        }

        //Calculate the total number of vertices we have to deal with
        int totalVertices = 0;
        foreach (Mesh partMesh in partMeshes)
        {
            totalVertices += partMesh.vertexCount;
        }

        //Next we go over all the sets of data we're given, collecting the various information
        List<Vector3> vertices = new List<Vector3>(totalVertices);
        List<BoneWeight> weights = new List<BoneWeight>(totalVertices);
        List<UnityEngine.Color> colours = new List<UnityEngine.Color>(totalVertices);
        List<Vector3> normals = new List<Vector3>(totalVertices);
        List<Vector4> tangents = new List<Vector4>(totalVertices);
        List<Vector2> uv = new List<Vector2>(totalVertices);
        List<Vector2> uv2 = new List<Vector2>(totalVertices);
        bool customUvCoords = false;

        //We build up our submesh information in this variable
        List<SubmeshData> submeshes = new List<SubmeshData>();

        //First, throw in our original mesh
        vertices.AddRange(originalSMR.sharedMesh.vertices);
        weights.AddRange(originalSMR.sharedMesh.boneWeights);
        colours.AddRange(originalSMR.sharedMesh.colors);
        normals.AddRange(originalSMR.sharedMesh.normals);
        tangents.AddRange(originalSMR.sharedMesh.tangents);
        uv.AddRange(originalSMR.sharedMesh.uv);
        if (originalSMR.sharedMesh.uv2.Length > 0)
        {
            uv2.AddRange(originalSMR.sharedMesh.uv2);
            customUvCoords = true;
        }
        else
        {
            uv2.AddRange(originalSMR.sharedMesh.uv);
        }

        //Then, add in the sub-meshes of the original mesh
        for (int subMeshIndex = 0; subMeshIndex < originalSMR.sharedMesh.subMeshCount; ++subMeshIndex)
        {
            int[] partTriangles = originalSMR.sharedMesh.GetTriangles(subMeshIndex);
            Material openMaterial = originalSMR.sharedMaterials[subMeshIndex];

            if (removeVerticesForMissingBones)
            {
                Debug.LogWarning("MeshUtilites:CombineMeshRenderers() Setting removeVerticesForMissingBones to true has not been"
                                 + " fully implemented. Bug Sam about this");
            }

            //Add this submesh to our builder
            SubmeshData newData = new SubmeshData();
            newData.Material = openMaterial;
            newData.Triangles.AddRange(partTriangles);
            // Original submeshes are always added as new entries, even when two of them share a
            // material. Only later parts merge into them.
            submeshes.Add(newData);

        } //End of subMeshIndex processing


        for (int index = 0; index < partRenderers.Count; ++index)
        {
            MeshRenderer partRenderer = partRenderers[index];
            Mesh partMesh = partMeshes[index];

            //
            // Copy the mesh data data
            //

            //Make a copy of the part mesh
            Vector3[] partVertices = (Vector3[])partMesh.vertices.Clone();
            BoneWeight[] partWeights = new BoneWeight[partMesh.vertices.Length];
            UnityEngine.Color[] partColours = (Color[])partMesh.colors.Clone();
            Vector3[] partNormals = (Vector3[])partMesh.normals.Clone();
            Vector4[] partTangents = (Vector4[])partMesh.tangents.Clone();
            Vector2[] partUv = (Vector2[])partMesh.uv.Clone();
            Vector2[] partUv2;
            if (partMesh.uv2.Length > 0)
            {
                partUv2 = (Vector2[])partMesh.uv2.Clone();
                customUvCoords = true;
            }
            else
            {
                partUv2 = (Vector2[])partMesh.uv.Clone();
            }

            //first check that the we can find the bone our piece is meant to be attached to
            if(!originalBoneInfoTable.ContainsKey(partsByBoneName[index]))
            {
                Debug.LogWarning("WARNING: No bone found for: " + partsByBoneName[index]);
                continue;
            }

            //
            //Perform any bone pose corrections
            //
            {
                BoneInfo boneInfo = originalBoneInfoTable[partsByBoneName[index]];
                // The loop runs over partWeights, whose length is the vertex count, so normals
                // must have one entry per vertex here.
                for (int vertexIndex = 0; vertexIndex < partWeights.Length; ++vertexIndex)
                {
                    // Part vertices are treated as lying in the attach bone's local space. The
                    // inverse bind pose moves them into the original mesh space, so skinning by
                    // that bone with weight 1 puts them back on the bone.
                    partVertices[vertexIndex] = boneInfo.BindPose.inverse.MultiplyPoint3x4(partVertices[vertexIndex]);
                    partNormals[vertexIndex] = boneInfo.BindPose.inverse.MultiplyVector(partNormals[vertexIndex]).normalized;

                    // Every vertex is rigidly bound: full weight on the attach bone, and all four
                    // indices point to it so no slot references another bone.
                    partWeights[vertexIndex] = new BoneWeight();
                    partWeights[vertexIndex].weight0 = 1.0f;
                    partWeights[vertexIndex].weight1 = 0.0f;
                    partWeights[vertexIndex].weight2 = 0.0f;
                    partWeights[vertexIndex].weight3 = 0.0f;
                    
                    partWeights[vertexIndex].boneIndex0 = boneInfo.Index;
                    partWeights[vertexIndex].boneIndex1 = boneInfo.Index;
                    partWeights[vertexIndex].boneIndex2 = boneInfo.Index;
                    partWeights[vertexIndex].boneIndex3 = boneInfo.Index;



                }
            }

            //
            //Create an appropriate set of sub-meshes for each material in the part
            //
            for (int subMeshIndex = 0; subMeshIndex < partMesh.subMeshCount; ++subMeshIndex)
            {
                int[] partTriangles = partMesh.GetTriangles(subMeshIndex);
                Material openMaterial = partRenderer.sharedMaterials[subMeshIndex];
                // Flags start all false here. With removal on, every triangle therefore fails the
                // keep test.
                bool[] keepVertexIndex = new bool[partVertices.Length];
                int[] vertexRemap = new int[partVertices.Length];

                //Remove vertices if requested (we need to remove triangles that connect to those vertices)
                if (removeVerticesForMissingBones)
                {
                    partTriangles = TrimSubmeshTriangles(partTriangles, keepVertexIndex, vertexRemap);
                }

                //Add to the current vertex index, since this mesh will be appended to the others
                for (int t = 0; t < partTriangles.Length; ++t)
                {
                    partTriangles[t] += vertices.Count;
                }

                //Add this submesh to our builder
                bool added = false;
                foreach (SubmeshData submesh in submeshes)
                {
                    if (submesh.Material == openMaterial)
                    {
                        submesh.Triangles.AddRange(partTriangles);
                        added = true;
                    }
                }

                //Didn't find a compatible one?  Create a new sub-mesh
                if (!added)
                {
                    SubmeshData newData = new SubmeshData();
                    newData.Material = openMaterial;
                    newData.Triangles.AddRange(partTriangles);
                    submeshes.Add(newData);
                }
            } //End of subMeshIndex processing

            //
            //Add the data vectors for the mesh
            //
            vertices.AddRange(partVertices);
            weights.AddRange(partWeights);
            colours.AddRange(partColours);
            normals.AddRange(partNormals);
            tangents.AddRange(partTangents);
            uv.AddRange(partUv);
            uv2.AddRange(partUv2);
        }



        //
        //Create a new mesh from the components
        // 
        Mesh newMesh = new Mesh();
        newMesh.vertices = vertices.ToArray();
        newMesh.bindposes = originalBindPojnts;
        newMesh.boneWeights = weights.ToArray();
        if (colours.Count == vertices.Count) newMesh.colors = colours.ToArray();
        else newMesh.colors = new Color[0];
        newMesh.name = originalSMR.name;
        newMesh.normals = normals.ToArray();
        newMesh.tangents = tangents.ToArray();
        newMesh.uv = uv.ToArray();
        if (customUvCoords)
            newMesh.uv2 = uv2.ToArray();
        newMesh.subMeshCount = submeshes.Count;

        //Add submeshes to the new mesh
        Material[] finalMaterials = new Material[submeshes.Count];
        for (int index = 0; index < submeshes.Count; ++index)
        {
            SubmeshData submesh = submeshes[index];
            newMesh.SetTriangles(submesh.Triangles.ToArray(), index);
            finalMaterials[index] = submesh.Material;
        }

        //
        // Finally, assign this new mesh to the original SMR
        //
        originalSMR.sharedMesh = newMesh;
        // The renderer's culling bounds follow the new mesh. Unity computes those when vertices
        // are assigned, since bounds are not set explicitly here.
        originalSMR.localBounds = newMesh.bounds;
        originalSMR.sharedMaterials = finalMaterials;
    }

}
