/*
 * Keeps a static pool of reusable decal objects and, for each hit, builds a small mesh by clipping
 * the target object's triangles to a box around the hit point. CreateDecal first tops the pool up
 * to POOL_SIZE. It then takes an idle decal, or recycles the oldest active one, and calls
 * BuildDecalMesh; on success it parents the decal to the target and puts it at the front of the
 * active list. Both linked lists are static, so every instance and every call shares them. Reset
 * hands all active decals back to the idle list, and OnDestroy destroys the game objects in both
 * lists and empties them.
 */
using UnityEngine;
using System;
using System.Linq.Expressions;
using System.Collections.Generic;

public partial class FastDecalPool : MonoBehaviour 
{
	/// <summary>
	/// One pooled decal: its own game object, the renderer and filter added to it, the mesh it
	/// owns, and the material that CreateDecal last gave it.
	/// </summary>
	public class PoolDecal
	{
		public GameObject GameObject;
		public MeshFilter Filter;
		public MeshRenderer Renderer;
		/// <summary>
		/// Created once per decal and rebuilt in place on each reuse; RemoveDestroyedDecals
		/// destroys it once the decal's game object is gone.
		/// </summary>
		public Mesh Mesh;
		public Material Material;
	}

	/// <summary>
	/// BuildDecalMesh reads these three values each time it generates UVs. The rotation (in
	/// degrees) is applied about the decal centre first, then tiling multiplies, then offset adds,
	/// so a change affects only meshes built afterwards.
	/// </summary>
	public static Vector2 UVOffset = Vector2.zero;
	public static Vector2 UVTiling = Vector2.one;
	public static float UVRotation = 0.0f;

	/// <summary>
	/// A new decal is pushed off the surface by this amount once, plus once more for each active
	/// decal close to it. For example, with three nearby decals the offset is 4 × 0.001 = 0.004.
	/// </summary>
	public static float DepthBiasPerDecal = 0.001f; //to overcome Z-fighting

	/// <summary>
	/// Idle decals are taken from the front. Active decals are kept newest first, so the tail of
	/// activePool is the oldest decal, and it is the one recycled when no idle decal is left.
	/// </summary>
	private static LinkedList<PoolDecal> inActivePool = new LinkedList<PoolDecal>();
	private static LinkedList<PoolDecal> activePool = new LinkedList<PoolDecal>();
	/// <summary>
	/// Clipping stops once the running triangle count reaches this value, but the polygon that
	/// crosses it is still kept. For example, 28 triangles plus a pentagon's 3 gives 31.
	/// </summary>
	private static int maxTrianglesPerDecal = 30;

	public void Start()
	{
	}

	public void OnDestroy()
	{
		// The lists are static, so destroying any host object that carries this component clears
		// the decals of the whole pool.
		LinkedListNode<PoolDecal> node = activePool.First;

		while (node != null) 
		{
			Destroy(node.Value.GameObject);
			node = node.Next;
		}

		node = inActivePool.First;
		
		while (node != null) 
		{
			Destroy(node.Value.GameObject);
			node = node.Next;
		}

		activePool.Clear ();
		inActivePool.Clear ();
	}

	/// <summary>
	/// Same as CreateDecal, except that it returns null before touching the pool when no material
	/// is given.
	/// </summary>
	public static PoolDecal CreateBulletHole(Vector3 position, Quaternion orientation, float size, GameObject applyToGameObject, Material bulletHoleMaterial)
	{
		if (bulletHoleMaterial == null) {
			return null;
		}

		return CreateDecal(position, orientation, size, applyToGameObject, bulletHoleMaterial);
	}

	public static PoolDecal CreateDecal(Vector3 position, Quaternion orientation, float size, GameObject applyToGameObject, Material material)
	{
		// Unity's overloaded null check makes destroyed objects look null, for example decals
		// whose parent surface was destroyed. Pruning them here means the count below and the
		// reuse logic only see live decals.
		RemoveDestroyedDecals(activePool);
		RemoveDestroyedDecals(inActivePool);

		//create if we are below the pool size
		int totalDecals = activePool.Count + inActivePool.Count;
		// The first call, or any call made after OnDestroy emptied the lists or destroyed decals were
		// dropped, tops the pool up to POOL_SIZE decals under one new host object that also carries this component.
		if (totalDecals < POOL_SIZE)
		{
			// The new decals are grouped under a fresh host object that carries this component, so
			// destroying that host runs OnDestroy and clears both pools.
			GameObject decalParent = new GameObject("FastDecalPool");
			decalParent.AddComponent<FastDecalPool>();

			string decalName = "FastDecalPool-Decal";
			
			// Starts at the live count, so only the shortfall is created: with POOL_SIZE 50 and 47
			// live decals, 3 are made.
			for (int i = totalDecals; i < POOL_SIZE; i++)
			{
				PoolDecal newDecal = new PoolDecal();
				
				inActivePool.AddLast(newDecal);
				
				newDecal.GameObject = new GameObject(decalName);
				newDecal.GameObject.transform.parent = decalParent.transform;
				newDecal.Renderer = newDecal.GameObject.AddComponent<MeshRenderer>();
				newDecal.Renderer.castShadows = false;
				newDecal.Filter = newDecal.GameObject.AddComponent<MeshFilter>();
				newDecal.Mesh = new Mesh();
				newDecal.Filter.mesh = newDecal.Mesh;
			}
		}

		//get decal from pool
		LinkedListNode<PoolDecal> node = null;
		
		// An idle decal is preferred. Otherwise the oldest active decal is taken, and its previous
		// mesh is overwritten by the build below.
		if (inActivePool.Count > 0) 
		{
			node = inActivePool.First;
			inActivePool.RemoveFirst();
		}
		else 
		{
			node = activePool.Last;
			activePool.RemoveLast();
		}

		// BuildDecalMesh has already moved the decal's transform even when it fails. The node goes
		// to the front of the idle list, so it is the first one tried next time.
		if (BuildDecalMesh (node.Value, position, orientation, size, applyToGameObject) == false) 
		{
			inActivePool.AddFirst(node);
			return null;
		}
		
		node.Value.Material = material;

		//prepare decal for use
		node.Value.Renderer.enabled = true;
		node.Value.Renderer.material = material;
		// Parenting comes after the build because the mesh is expressed in the decal's local space
		// at its current world pose, and setting transform.parent keeps that world pose.
		node.Value.GameObject.transform.parent = applyToGameObject.transform;

		// Front insertion keeps the newest-first order that the recycling at the tail relies on.
		activePool.AddFirst(node);

		//this is to fix a problem where particles are left pegged to the old decal gameobject
		ParticleEmitter[] particleEmitters = node.Value.GameObject.GetComponentsInChildren<ParticleEmitter>();
		foreach (ParticleEmitter emitter in particleEmitters) {
			emitter.Emit ();
		}

		return node.Value;
	}

	private static void RemoveDestroyedDecals(LinkedList<PoolDecal> pool)
	{
		// The next node is saved before Remove unlinks the current one, so the walk can carry on.
		LinkedListNode<PoolDecal> node = pool.First;
		while (node != null)
		{
			LinkedListNode<PoolDecal> next = node.Next;
			if (node.Value.GameObject == null)
			{
				Destroy(node.Value.Mesh);
				pool.Remove(node);
			}
			node = next;
		}
	}

	/// <summary>
	/// Returns false if the target has neither a MeshCollider nor a MeshFilter, or if no triangle
	/// survives clipping. All geometry work happens in the target's local space, and the result is
	/// then mapped into the decal's own local space.
	/// </summary>
	static bool BuildDecalMesh (PoolDecal decal, Vector3 position, Quaternion orientation, float size, GameObject applyToGameObject)
	{
		// Scale is 0.1 × size on each axis, so a size of 10 gives a scale of 1 and a
		// normalizedSize of 0.5.
		decal.GameObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f) * size;
		decal.GameObject.transform.position = position;
		decal.GameObject.transform.rotation = orientation;

		// The axes and the centre are re-expressed in the target's local space, because that is
		// the space the source mesh vertices are in.
		Vector3 frontAxis = applyToGameObject.transform.InverseTransformDirection(decal.GameObject.transform.forward);
		Vector3 position_ = applyToGameObject.transform.InverseTransformPoint(decal.GameObject.transform.position);
		Vector3 rightAxis = applyToGameObject.transform.InverseTransformDirection(decal.GameObject.transform.right);
		Vector3 upAxis = applyToGameObject.transform.InverseTransformDirection(decal.GameObject.transform.up);
		Vector3 normalizedSize = decal.GameObject.transform.localScale * 0.5f;
		
		Vector3 frontAxis_rot = orientation * Vector3.forward;
		Vector3 rightAxis_rot = orientation * Vector3.right;
		Vector3 upAxis_rot = orientation * Vector3.up;
		frontAxis_rot.Normalize();
		rightAxis_rot.Normalize();
		upAxis_rot.Normalize();

		// Each pair of planes bounds one axis at ±normalizedSize × 0.5 from the centre, with
		// normals facing opposite ways. With size 10, the box spans ±0.25 along right, up and
		// front.
		Vector4 plane_Up = new Vector4(-upAxis.x, -upAxis.y, -upAxis.z, normalizedSize.y * 0.5f + Vector3.Dot(position_, upAxis));
		Vector4 plane_Down = new Vector4(upAxis.x, upAxis.y, upAxis.z, normalizedSize.y * 0.5f - Vector3.Dot(position_, upAxis));
		
		Vector4 plane_Right = new Vector4(-rightAxis.x, -rightAxis.y, -rightAxis.z, normalizedSize.x * 0.5f + Vector3.Dot(position_, rightAxis));
		Vector4 plane_Left = new Vector4(rightAxis.x, rightAxis.y, rightAxis.z, normalizedSize.x * 0.5f - Vector3.Dot(position_, rightAxis));
		
		Vector4 plane_Back = new Vector4(frontAxis.x, frontAxis.y, frontAxis.z, normalizedSize.z * 0.5f - Vector3.Dot(position_, frontAxis));
		Vector4 plane_Front = new Vector4(-frontAxis.x, -frontAxis.y, -frontAxis.z, normalizedSize.z * 0.5f + Vector3.Dot(position_, frontAxis));

		//gather a list of polygons that belong to the in the effected decal bounds
		Mesh sourceMesh = null;
		// The collider's mesh takes priority over the rendered mesh.
		MeshCollider meshCollider = applyToGameObject.GetComponent<MeshCollider>();
		if (meshCollider != null) {
			sourceMesh = meshCollider.sharedMesh;
		} else {
			MeshFilter meshFilter = applyToGameObject.GetComponent<MeshFilter>();
			if (meshFilter != null) {
				sourceMesh = meshFilter.sharedMesh;
			} else {
				return false;
			}
		}

		// The mesh arrays are read once before the loop instead of through the mesh properties for
		// each triangle.
		int[] sourceTriangles = sourceMesh.triangles;
		Vector3[] sourceVertices = sourceMesh.vertices;
		Vector3[] sourceNormals = sourceMesh.normals;
		Vector4[] sourceTangents = sourceMesh.tangents;
		
		List<DecalPolygon> polyList = new List<DecalPolygon>(sourceTriangles.Length);
		
		for (int i = 0; i < sourceTriangles.Length; i += 3)
		{
			int vertId1 = sourceTriangles[i+0];
			int vertId2 = sourceTriangles[i+1];
			int vertId3 = sourceTriangles[i+2];
			
			Vector3 vertex1 = sourceVertices[vertId1];
			Vector3 vertex2 = sourceVertices[vertId2];
			Vector3 vertex3 = sourceVertices[vertId3];
			
			//backface culling using the averaged out normal as test normal
			Vector3 normal = sourceNormals[vertId1];
			// Only the first vertex's normal is tested for the whole triangle. The triangle is
			// kept only if that normal points against the decal's forward axis. A mesh without
			// tangents yields no polygons, so the method returns false.
			float dotProduct = Vector3.Dot(normal, -frontAxis);
			if (dotProduct <= 0.0f || sourceTangents.Length == 0)
				continue;

			Vector3 tangent1 = sourceTangents[vertId1];
			Vector3 tangent2 = sourceTangents[vertId2];
			Vector3 tangent3 = sourceTangents[vertId3];
			
			DecalPolygon poly = new DecalPolygon();
			
			poly.verticeCount = 3;
			
			poly.vertice[0] = vertex1;
			poly.vertice[1] = vertex2;
			poly.vertice[2] = vertex3;
			
			poly.normal[0] = normal;
			poly.normal[1] = normal;
			poly.normal[2] = normal;
			
			poly.tangent[0] = tangent1;
			poly.tangent[1] = tangent2;
			poly.tangent[2] = tangent3;
			
			polyList.Add(poly);
		}
		
		//clipping each polygon of the influenced mesh against decal's bounds
		int decalVertexCount = 0;
		int decalTriangleCount = 0;
		
		List<DecalPolygon> finalPolyList = new List<DecalPolygon>(polyList.Count);
		
		for (int j = 0; j < polyList.Count; j++)
		{
			DecalPolygon inputPoly = polyList[j];
			DecalPolygon outPoly;
			
			// Each clip either trims the polygon or returns null when nothing is left, and the
			// polygon is then dropped. The order of the planes does not change the region that
			// remains.
			outPoly = DecalPolygon.ClipPolygonAgainstPlane(inputPoly, plane_Back);
			if (outPoly == null) continue;
			outPoly = DecalPolygon.ClipPolygonAgainstPlane(outPoly, plane_Front);
			if (outPoly == null) continue;
			
			outPoly = DecalPolygon.ClipPolygonAgainstPlane(outPoly, plane_Right);
			if (outPoly == null) continue;
			outPoly = DecalPolygon.ClipPolygonAgainstPlane(outPoly, plane_Left);
			if (outPoly == null) continue;
			
			outPoly = DecalPolygon.ClipPolygonAgainstPlane(outPoly, plane_Up);
			if (outPoly == null) continue;
			outPoly = DecalPolygon.ClipPolygonAgainstPlane(outPoly, plane_Down);
			if (outPoly == null) continue;
			
			decalVertexCount += outPoly.verticeCount;
			// A convex polygon with n vertices fans into n − 2 triangles; for example, a triangle
			// clipped into a hexagon adds 4.
			decalTriangleCount += (outPoly.verticeCount - 2);
			finalPolyList.Add(outPoly);
			
			if (decalTriangleCount >= maxTrianglesPerDecal)
				break;
		}
		
		if (decalTriangleCount <= 0)
			return false;
		
		//extract data from polygons and turn to our generalized decal mesh data
		int[] mydecalTriangles = new int[(decalVertexCount-2) * 3];
		Vector3[] mydecalVertices = new Vector3[decalVertexCount];
		Vector3[] mydecalNormals = new Vector3[decalVertexCount];
		Vector2[] mydecalUVs = new Vector2[decalVertexCount];
		Vector4[] mydecalTangents = new Vector4[decalVertexCount];

		int addedVertCount = 0;
		int addedTriCount = 0;
		int vertIdBase = 0;

		foreach (DecalPolygon polygon in finalPolyList)
		{
			for (int n = 0; n < polygon.verticeCount; n++)
			{
				mydecalVertices[addedVertCount] = polygon.vertice[n];
				mydecalNormals[addedVertCount] = polygon.normal[n];

				mydecalTangents[addedVertCount] = polygon.tangent[n];

				//valid triangle + 'fan' type triangles
				if (n < (polygon.verticeCount - 2))
				{
					// Each triangle is fanned from the polygon's first vertex. For a quad whose
					// first vertex is at index 10, this gives (10,11,12) and (10,12,13).
					mydecalTriangles[addedTriCount] = vertIdBase;
					mydecalTriangles[addedTriCount+1] = addedVertCount + 1;
					mydecalTriangles[addedTriCount+2] = addedVertCount + 2;
					addedTriCount += 3;
				}
				addedVertCount++;
			}
			// Moves the fan anchor to the first vertex of the next polygon.
			vertIdBase = addedVertCount;
		}

		//generate uv data
		float scaleX = 1.0f / normalizedSize.x;
		float scaleY = 1.0f / normalizedSize.y;
		
		float cos = Mathf.Cos( UVRotation * Mathf.Deg2Rad );
		float sin = Mathf.Sin( UVRotation * Mathf.Deg2Rad );
		
		for (int i = 0; i < mydecalVertices.Length; i++)
		{
			// The offset from the centre is projected onto the right and up axes and scaled so
			// that the box edges map to ±0.5, then rotated and shifted by 0.5. With size 10, a
			// vertex 0.25 along right gets 0.25 × 2 = 0.5, giving u = 1 when there is no rotation.
			Vector3 pos = mydecalVertices[i] - position_;
			
			float scaledX = Vector3.Dot(pos, rightAxis) * scaleX;
			float scaledY = Vector3.Dot(pos, upAxis) * scaleY;
			
			float u = (scaledX * cos) - (scaledY * sin) + 0.5f;
			float v = (scaledX * sin) + (scaledY * cos) + 0.5f;
			
			u *= UVTiling.x;
			v *= UVTiling.y;
			
			u += UVOffset.x;
			v += UVOffset.y;
			
			mydecalUVs[i] = new Vector2(u, v);
		}

		//decal offset / bias - push this decal away from the face that it is about to be applied to, and push possible nearby decals in other directions to avoid z-fighting
		float totalBias = FastDecalPool.DepthBiasPerDecal;

		LinkedListNode<PoolDecal> node = activePool.First;
		
		while (node != null) 
		{
			// The decal being built has already been taken out of activePool, so it never counts
			// itself here.
			float distanceBetweenDecals = Vector3.Distance(node.Value.GameObject.transform.position, decal.GameObject.transform.position);
			float maxRadiusBetweenDecals = node.Value.GameObject.transform.localScale.magnitude + decal.GameObject.transform.localScale.magnitude;

			if (distanceBetweenDecals <= maxRadiusBetweenDecals) {
				totalBias += FastDecalPool.DepthBiasPerDecal;
			}

			node = node.Next;
		}
		
		// Vertices within 1e-3 of each other are grouped by a pairwise scan. Each group is then
		// moved by the same averaged normal, so corners shared between polygons stay joined.
		List<List<int>> verticesInSameSpot = new List<List<int>>(mydecalVertices.Length);

		bool[] verticesHandled = new bool[mydecalVertices.Length];
		for (int index = 0; index < verticesHandled.Length; index++) {
			verticesHandled[index] = false;
		}
		
		for (int index = 0; index < mydecalVertices.Length; index++) {
			if (verticesHandled[index] == true) {
				continue;
			}

			List<int> yourself = new List<int>(mydecalVertices.Length - index);
			yourself.Add (index);
			verticesHandled[index] = true;

			for (int index2 = index + 1; index2 < mydecalVertices.Length; index2++) {
				if (verticesHandled[index2] == true) {
					continue;
				}
				
				if (Vector3.Distance(mydecalVertices[index], mydecalVertices[index2]) < 1e-3f) {
					yourself.Add (index2);
					verticesHandled[index2] = true;
				}
			}
			
			verticesInSameSpot.Add(yourself);
		}

		foreach (List<int> vertList in verticesInSameSpot) {
			
			Vector3 averagedNormal = Vector3.zero;
			
			foreach (int vertIndex in vertList) {
				averagedNormal += mydecalNormals[vertIndex];
			}
			
			averagedNormal = averagedNormal / vertList.Count;
			// If the normals in a group cancel out, normalizing gives a zero vector, and those
			// vertices are not moved.
			averagedNormal = averagedNormal.normalized;

			foreach (int vertIndex in vertList) {
				mydecalVertices[vertIndex] += (averagedNormal * totalBias);
			}
		}

		//setup this decal's actual mesh data
		Matrix4x4 worldToLocal = decal.GameObject.transform.worldToLocalMatrix * applyToGameObject.transform.localToWorldMatrix;

		for (int i = 0; i < mydecalVertices.Length; i++) {
			
			mydecalVertices[i] = worldToLocal.MultiplyPoint(mydecalVertices[i]);
			mydecalNormals[i] = worldToLocal.MultiplyVector(mydecalNormals[i]);
			mydecalTangents[i] = (Vector4)worldToLocal.MultiplyVector((Vector3)mydecalTangents[i]);
		}

		// The mesh is cleared first so that the new vertex arrays are not checked against the
		// previous triangle indices.
		decal.Mesh.Clear();
		decal.Mesh.vertices = mydecalVertices;
		decal.Mesh.normals = mydecalNormals;
		decal.Mesh.tangents = mydecalTangents;
		decal.Mesh.uv = mydecalUVs;
		// The second UV channel receives the same coordinates as the first.
		decal.Mesh.uv2 = mydecalUVs;
		decal.Mesh.triangles = mydecalTriangles;

		return true;
	}

	//reset the decals
	public static void Reset() 
	{
		// Destroyed entries are pruned first so that they are not moved to the idle list.
		// Renderers are only disabled; meshes and parents stay as they are until the decal is
		// reused.
		RemoveDestroyedDecals(activePool);

		foreach (PoolDecal decal in activePool) 
		{
			decal.Renderer.enabled = false;
			inActivePool.AddLast(decal);
		}
		
		activePool.Clear();
	}
}
