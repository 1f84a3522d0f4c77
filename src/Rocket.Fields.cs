using UnityEngine;
using UnityEngine.Serialization;
using Twitch.DataContracts.GameServer;

public partial class Rocket
{
	public ParticleEmitter emitter;
	public MeshRenderer meshRenderer;
	public Light rocketLight;
	public TrailRenderer trailRenderer;
}
