/*
 * Launches sphere grenades from this object at jittered intervals while the local player is within
 * range, and expires them after a lifespan. Update drives the timing and range checks,
 * SpawnGrenade builds each physics sphere with its attachments, and the Grenades queue holds live
 * grenades oldest first, so both expiry and the count cap remove from its front.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Valvafen/Server Objects/Launchers/Grenade Spawner")]
public partial class SO_GrenadeLauncher : ServerObject
{
	//PUBLIC VARS
	public Vector3 LaunchVector = new Vector3(0, 10, 0);
	public Vector3 LaunchVectorRandomness = new Vector3( 2, 2, 2 );

	public Vector3 GrenadeStartingOffset = new Vector3( 0, 1, 0 );
	public float LaunchFrequency = 2;
	public float LaunchFrequencyRandomness = 0.5f;

	public string GrenadeId = "googrenade";
	public float GrenadeLifespan = 3.0f;
	public float GrenadeMaxRadius = 6.0f;
	public float GrenadeOptimalRadius = 4.0f;
	
	public new float PlayerDistanceThreshold = 20;
	public List<GameObject> PrefabsToAttach = new List<GameObject>();

	private class GrenadeInstance
	{
		public double LaunchedAt { get; set; }
		public GameObject Grenade { get; set; }
	}

	private Queue<GrenadeInstance> Grenades = new Queue<GrenadeInstance>();

	private void Start()
	{
	}

	public void Update()
	{
		enabled = GameSession.Instance is EditorGameSession;

		if (LocalPlayer.Instance != null)
		{
			if( Time.time > lastTriggerTime + LaunchFrequency )
			{
				// Schedules the next launch with an offset between -LaunchFrequencyRandomness and
				// +LaunchFrequencyRandomness. For example, Random.value 0.75 with randomness 0.5
				// gives +0.25, so with frequency 2 the next launch comes 2.25 s later. The timer
				// resets even when the player is out of range.
				lastTriggerTime = Time.time + ( 2 * Random.value * LaunchFrequencyRandomness - LaunchFrequencyRandomness );
				if( IsPlayerCloseEnough() )
				{
					SpawnGrenade();
					Trigger();
				}
			}
		}

		// A lifespan of -1 turns expiry off; at most one grenade, the oldest, is removed per
		// frame.
		if( GrenadeLifespan != -1 &&
			Grenades.Count > 0 &&
			Grenades.Peek().LaunchedAt + GrenadeLifespan <= Time.time )
		{
			if( EDITOR_Explosion_Prefab != null )
				Instantiate( EDITOR_Explosion_Prefab, Grenades.Peek().Grenade.transform.position, Quaternion.identity );
			GameObject.Destroy( Grenades.Dequeue().Grenade );
		}
	}

	public void Trigger()
	{
		AudioItem.Create(LaunchSound, transform);
	}

	private void SpawnGrenade()
	{
		var grenade = GameObject.CreatePrimitive( PrimitiveType.Sphere );
		grenade.transform.localScale = new Vector3( 0.5f, 0.5f, 0.5f );
		grenade.transform.position = transform.position + GrenadeStartingOffset;
		grenade.transform.parent = transform;

		Rigidbody rigidbody = grenade.AddComponent<Rigidbody>();
		// One random scalar scales the whole randomness vector, so all axes shift together: -0.5
		// with (2,2,2) turns (0,10,0) into (-1,9,-1).
		rigidbody.velocity = LaunchVector + Random.Range( -1.0f, 1.0f ) * LaunchVectorRandomness;

		GrenadeInstance instanceDesc = new GrenadeInstance();
		instanceDesc.Grenade = grenade;
		instanceDesc.LaunchedAt = Time.time;
		if( Grenades.Count >= MAX_GRENADES )
		{
			GameObject.Destroy( Grenades.Dequeue().Grenade );
		}
		Grenades.Enqueue( instanceDesc );

		// now attach prefabs
		foreach( GameObject prefab in PrefabsToAttach )
		{
			GameObject attachment = (GameObject)Object.Instantiate( prefab, Vector3.zero, Quaternion.identity );
			attachment.transform.parent = grenade.transform;
			attachment.transform.localPosition = new Vector3( 0, 0, 0 );
		}
	}

	private bool IsPlayerCloseEnough()
	{
		// Squared distances are compared, so a threshold of 20 is checked as 400.
		float distSquared = Vector3Utilities.LengthSquared( LocalPlayer.Instance.transform.position - transform.position );
		return distSquared <= PlayerDistanceThreshold * PlayerDistanceThreshold;
	}
}
