using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public partial class CapturePointFence
{
	public float BoundingBottom;
	public Vector3 BoundingSphereCenter;
	public float BoundingSphereRadius;
	public float BoundingTop;
	public List<Vector3> BoundingVolumePoints;
	public List<Plane> BoundingWorldPlanes;
	public float FenceHeight;
	public Material FenceMaterialEnemy;
	public Material FenceMaterialFriendly;
	public Material FenceMaterialNeutral;
	public GameObject FenceWorldCenter;
	public float FenceYOffset;
	public bool HideParticlesWhenNeutral;
	public int lastKnownPostsCount;
	public Color ParticlesColorEnemy;
	public Color ParticlesColorFriendly;
	public Color ParticlesColorNeutral;
	public Material PostMaterialEnemy;
	public Material PostMaterialFriendly;
	public Material PostMaterialNeutral;
	public bool ShowApproximateBoundingSphere;
	public bool ShowBoundingPlanes;
	public bool ShowBoundingVolume;
	private float lastKnownBoundingTop;
	private float lastKnownBoundingBottom;
}
