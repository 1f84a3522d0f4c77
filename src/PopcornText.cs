/*
 * Shows floating damage numbers from a fixed pool of text objects, built on first use and rebuilt
 * whenever the pool is empty or holds a destroyed entry. RegisterHit records recent hit positions
 * by damage. CreateNear takes the oldest matching hit as its spawn point, recycles the next pooled
 * instance, and sets its text, material and launch velocity. Each active instance turns to face
 * the main camera every frame and deactivates itself once MaxSecondsLife has passed.
 */
using System.Collections.Generic;
using UnityEngine;

public enum PopcornTextType
{
	Normal, Headshot, Nutshot
}

public partial class PopcornText : MonoBehaviour {
	/// <summary>
	/// Used as a ring: CreateNear moves the front instance straight to the back, so the oldest one
	/// is reused even while it is still showing.
	/// </summary>
	public static Queue<PopcornText> queue = new Queue<PopcornText>(POOL_SIZE);
	static int count = 0;

	private partial struct PopcornHit
	{
		public PopcornHit (Vector3 position, int damage) {
			this.position = position;
			this.damage = damage;
		}
	}
	TextMesh textMesh;
	MeshRenderer meshRenderer;

	float timeStarted = 0;
	Collider characterCollider;

	void Awake () {
		textMesh = GetComponentInChildren<TextMesh>();
		meshRenderer = GetComponentInChildren<MeshRenderer>();
		timeStarted = Time.time;
	}

	// Use this for initialization
	void Start () {
		characterCollider = GameObject.FindWithTag("Player").GetComponent<Collider>();

		SetRandomVelocity();
	}

	void OnCollisionEnter(Collision collision) {
		bounceCount++;
	}
	
	// Update is called once per frame
	void Update () {
		if(Camera.main != null) {
			FaceCamera(Camera.main);
		}
		
		if(Time.time - timeStarted > MaxSecondsLife) {
			Kill ();
		}
	}

	public void FaceCamera(Camera cam) {
		float distance = Vector3.Distance(transform.position, cam.transform.position);
		// Size grows with distance and field of view but never drops below FontSize; e.g. at 20
		// units with a 60° view, 10*20*(60/180) truncates to 66, giving a scale of 66/28 ≈ 2.36
		// when FontSize is smaller.
		float distanceAdjustedSize = Mathf.Max((int)(10*distance*(cam.fieldOfView/180f)), FontSize);
		float newScaleF = distanceAdjustedSize / 28;
		
		textMesh.transform.localScale = new Vector3(newScaleF, newScaleF, newScaleF);

		// Looks at a point along the camera's forward axis rather than at the camera, so the text
		// stays parallel to the view plane and keeps the camera's up.
		textMesh.transform.LookAt(transform.position + cam.transform.rotation * Vector3.forward, cam.transform.rotation * Vector3.up);
	}
	
	void SetRandomVelocity () {
		Vector3 dir = new Vector3();
		if(Random.value < 0.5f) {
			dir = Random.value * 2 * transform.right;
		} else {
			dir = -Random.value * 2 * transform.right;
		}
		// Horizontal speed lies between -2 and 2 along the object's right axis, while vertical
		// speed is always 4, replacing any y part of that axis.
		dir.y = 4;
		GetComponent<Rigidbody>().velocity = dir;
	}

	public static void CreateNear(Vector3 pos, float spawnRadius, int damage, PopcornTextType type) {
		// if the damage is 0, then we just return, this prevents damage over time from spawning THOUSANDS of popcorns for 0 damage ticks!
		if(damage == 0) {
			return;
		}
		
		if(popcornHits != null && popcornHits.Count > 0) {
			for(int i = 0; i < popcornHits.Count; i++) {
				// Uses the oldest stored hit with the same damage and removes it, so a later
				// number with that damage does not reuse that position.
				if(popcornHits[i].damage == damage) {
					pos = popcornHits[i].position;
					popcornHits.RemoveAt(i);
					break;
				}
			}
		}
		
		FillPool();

		var popcorn = queue.Dequeue();
		queue.Enqueue(popcorn);

		popcorn.gameObject.name = "Popcorn" + (count++);
		
		popcorn.SetValues(pos, 0f, damage.ToString(), type);
		
		if(Camera.main != null) {
			popcorn.FaceCamera(Camera.main);
		}
	}
	
	public static void RegisterHit(Vector3 pos, int damage) {
		if(popcornHits == null) {
			popcornHits = new List<PopcornHit>();
		}
		
		// Keeps at most 27 entries, dropping the oldest first.
		if(popcornHits.Count > 26) {
			popcornHits.RemoveAt(0);
		}
		
		popcornHits.Add(new PopcornHit(pos, damage));
	}

	static bool ShouldWipePool() {
		if(queue.Count == 0) {
			return true;
		}
		foreach(var p in queue) {
			if(p == null) {
				return true;
			}
		}
		return false;
	}
	
	static void Clear() {
		foreach(var p in queue) {
			if(p != null) {
				Object.Destroy(p.gameObject);
			}
		}
		queue.Clear();
	}
	
	static void FillPool() {
		var shouldWipePool = ShouldWipePool();
		if(!shouldWipePool) {
			return;
		}
		
		Clear();
		
		if(PoolContainer == null) {
			// this is used to easily organize the pool in the hierarchy
			PoolContainer = new GameObject("Popcorn Pool");
		}
		
		for (int i = 0; i < POOL_SIZE; i++) {
			var po = (GameObject)Instantiate(ResourceBundle.Load("Prefabs/Fx/PopcornText"));
			po.transform.parent = PoolContainer.transform;
			po.SetActiveRecursively(false);
			var popcorn = po.GetComponent<PopcornText>();
			queue.Enqueue(popcorn);
		}
	}

	void SetValues(Vector3 pos, float spawnRadius, string text, PopcornTextType type) {
		Vector3 position = pos;
		// Jitters the spawn point by up to spawnRadius on x and z and up to spawnRadius above on
		// y; CreateNear passes 0, so the point is used exactly.
		transform.position = new Vector3(position.x - spawnRadius + Random.value*2*spawnRadius, position.y + Random.value*1*spawnRadius, position.z - spawnRadius + Random.value*2*spawnRadius);
		if(type == PopcornTextType.Normal) {
			meshRenderer.material = NormalMaterial;
		} else if(type == PopcornTextType.Headshot) {
			meshRenderer.material = HeadshotMaterial;
		} else if(type == PopcornTextType.Nutshot) {
			meshRenderer.material = NutshotMaterial;
		}
		
		SetRandomVelocity();
		timeStarted = Time.time;
			
		SetText(text);
		gameObject.SetActiveRecursively(true);
		
		// characterCollider is found in Start, which runs only after the instance has been active,
		// so it is null here on an instance's first use.
		if(characterCollider != null) {
			Physics.IgnoreCollision(characterCollider, GetComponent<Collider>() );
		}
	}
	
	public void SetText(string text) {
		textMesh.text = text;
	}

	public void Kill () {
		gameObject.SetActiveRecursively(false);
		
		bounceCount = 0;

		transform.position = Vector3.zero;
		transform.localScale = Vector3.one;
	}
}
