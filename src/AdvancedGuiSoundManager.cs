/*
 * Plays GUI click and hover clips: Init loads one sound-data asset from Resources, and each call
 * resolves the category through it, picks a random clip and plays it on the GUI source at the main
 * camera.
 */
using UnityEngine;

public class AdvancedGuiSoundManager : SingletonBehaviour<AdvancedGuiSoundManager> 
{
	AdvancedGuiSoundData activeData;
	
	protected override void Init()
	{
		activeData = Resources.Load<AdvancedGuiSoundData>("Prefabs/GUIAudioSetupData");
	}
	
	public void PlayClickSound(GuiSoundObject.GuiSoundCategory category)
	{
		// GetGuiSound follows useOtherSettings redirects and falls back to the DefaultButton
		// entry.
		GuiSoundObject _guiSoundObj = activeData.GetGuiSound(category);
		AudioClip _tempClip = _guiSoundObj.GetClickSound();
		if(_tempClip != null)
		{
			WorldAudioManager.Instance.PlayAudio(_tempClip, WorldAudioManager.AudioSourceType.GUI, Camera.main.transform);
		}
	}

	public void PlayHoverSound(GuiSoundObject.GuiSoundCategory category)
	{
		GuiSoundObject _guiSoundObj = activeData.GetGuiSound(category);
		AudioClip _tempClip = _guiSoundObj.GetHoverSound();
		if(_tempClip != null)
		{
			WorldAudioManager.Instance.PlayAudio(_tempClip, WorldAudioManager.AudioSourceType.GUI, Camera.main.transform);
		}
	}
}
