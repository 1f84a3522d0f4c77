using System;

using ZALDATEC;

using UnityEngine;
using Twitch;
using Twitch.DataContracts.GameServer;

[AddComponentMenu("Valvafen/Server Objects/Imposters/Pickup Imposter")]
public partial class PickupImposter : Imposter
{
    public override void Awake()
    {
        base.Awake();
        
        // If we've set up a minimap icon for this imposter, add a Minimap Object component to it.
        if (minimapIcon != null)
        {
           	// base.Awake added this component when minimapIcon is set, so it is not null here.
           	MinimapObject minimapObject = GetComponent<MinimapObject>();
			// Layer 4 keeps the icon on the minimap only and turns off its update routine.
			minimapObject.MinimapTarget.layer = 4; //This will make this icon visible ONLY on the minimap and disable update routine.
        }
    }

	#region Imposter Overrides
	
	protected override void OnImposterUpdateAction(ServerToImposter.ActionItem action)
	{
		base.OnImposterUpdateAction(action);
		
		switch (action.Code)
		{
			case (ServerToImposter.ActionCodes.PlaySound):
				ServerToImposter.PlaySound playSound = action as ServerToImposter.PlaySound;
				PlaySound(playSound.SoundEffect);
				break;
		}
	}
	
	#endregion Imposter Overrides
	
    public override void Update()
    {		
		base.Update();
    }
    
	public void PlaySound(CommonEffects effect)
	{
		switch (effect)
		{
			case (CommonEffects.PickupSpawned):
				{
					// Only the clip is taken from the sound prefab; WorldAudioManager plays it at
					// the pickup's position.
					WorldAudioManager.Instance.PlayAudio(PickupSpawnedSound.GetComponent<AudioSource>().clip, WorldAudioManager.AudioSourceType.Pickup, transform.position, null);
				}
				break;
				
			case (CommonEffects.PickupTaken):
				{
					WorldAudioManager.Instance.PlayAudio(PickupTakenSound.GetComponent<AudioSource>().clip, WorldAudioManager.AudioSourceType.Pickup, transform.position, null);
				}
				break;
		}
	}
}
