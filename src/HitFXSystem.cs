/*
 * Plays impact effects chosen by the collider material type of the surface that was hit. Awake
 * builds the material-to-effect map, Play looks up the effect and queues it, and Update plays at
 * most one queued entry per frame. When the queue is full, Play drops the oldest entry first.
 * GetSingleton instantiates the component from a resource prefab on first use, and
 * DontDestroyOnLoad keeps it across scene loads.
 */
using System;
using Twitch;
using UnityEngine;

[AddComponentMenu( "Valvafen/Globals/Hit FX System" )]
public partial class HitFXSystem : MonoBehaviour
{
	[Serializable]
	public partial class ParticleSystemBurstData
	{
	}
	
	[Serializable]
	public partial class MaterialHitEffectData
	{
	}

	public partial class QueuedEffectEmission
	{
		public QueuedEffectEmission(MaterialHitEffectData effect, Vector3 pos, Vector3 dir, bool isLocalPlayer)
		{
			Effect = effect;
			Position = pos;
			Direction = dir;
			IsLocalPlayer = isLocalPlayer;
		}
	}

	public void Awake()
	{
		DontDestroyOnLoad( this );
		
		foreach( var data in MaterialHitEffects )
		{
			colliderMaterialEffectsMap.Add( data.MaterialType, data );
		}
	}

	private void Update()
	{
		// Only one entry is played per frame, which spreads bursts of hits over several frames.
		if(queue.Count > 0) {
			QueuedEffectEmission effect = queue.Dequeue();
			// Audio plays only for hits flagged as the local player's, while the particles play
			// for every hit.
			if(effect.IsLocalPlayer && effect.Effect.HitAudio != null) {
				WorldAudioManager.Instance.PlayAudio(effect.Effect.HitAudio, WorldAudioManager.AudioSourceType.Impact, effect.Position);
			}

			foreach( var pair in effect.Effect.ParticleSystems )
			{
				// The same particle systems serve every hit, so each one is moved and turned
				// before it emits.
				pair.ParticleSystem.transform.position = effect.Position;
				pair.ParticleSystem.transform.forward = effect.Direction;
				pair.ParticleSystem.Emit( pair.NumParticlesToEmit );
			}
		}
	}

	public static HitFXSystem GetSingleton()
	{
		if (singleton == null) {
			GameObject prefab = (GameObject)ResourceBundle.Load("Prefabs/_HitFXSystem");
			GameObject obj = GameObject.Instantiate(prefab) as GameObject;
			singleton = obj.GetComponent<HitFXSystem> ();
		}

		return singleton;
	}

	public void Play( Vector3 position, Vector3 direction, ColliderMaterialTypes materialType, bool isLocalPlayer )
	{
		MaterialHitEffectData effect;
		
		if( !colliderMaterialEffectsMap.TryGetValue( materialType, out effect ) )
		{
			Debug.LogError( "No hit effect data for the material type: " + materialType.ToString() );
			return;
		}

		// Keeps the queue at MAX_PARTICLES_IN_QUEUE entries by discarding the oldest hit.
		if(queue.Count >= MAX_PARTICLES_IN_QUEUE) 
		{
			queue.Dequeue(); 
		}
			
		queue.Enqueue(new QueuedEffectEmission(effect, position, direction, isLocalPlayer));
	}
}
