/*
 * Hides a rocket's visible parts as soon as the server removes it, while the object itself lingers
 * for the removal delay.
 */
using UnityEngine;
using UnityEngine.Serialization;

using Twitch.DataContracts.GameServer;

[AddComponentMenu("Valvafen/Server Objects/Imposters/Projectiles/Rocket")]
public partial class Rocket : ProjectileImposter
{
	public Rocket() : base()
	{		
	}

	/// <summary>
	/// Left empty, so Imposter.Awake never runs: no dummy history entries are seeded and no
	/// MinimapObject is added.
	/// </summary>
	public override void Awake()
	{
	}
	
	#region Imposter Overrides
	protected override void OnImposterRemove(RemoveImposter removeData)
	{
		base.OnImposterRemove(removeData);

		// Each lookup takes only the first matching child component.
		emitter = GetComponentInChildren<ParticleEmitter>();
		meshRenderer = GetComponentInChildren<MeshRenderer>();
		rocketLight = GetComponentInChildren<Light>();
		trailRenderer = GetComponentInChildren<TrailRenderer>();

		if (emitter != null)
		{
			emitter.emit = false;
		}

		if (meshRenderer != null)
		{
			meshRenderer.enabled = false;
		}

		if (rocketLight != null)
		{
			rocketLight.enabled = false;
		}

		if (trailRenderer != null)
		{
			trailRenderer.enabled = false;
		}
	}
	#endregion Imposter Overrides
}
