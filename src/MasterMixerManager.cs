/*
 * Binds the groups of one master mixer asset to named fields and keeps four exposed volume
 * parameters in step with stored preferences. Init first applies the saved volumes, then walks the
 * mixer's groups and assigns each by exact name; groups with other names are ignored.
 * SetAudioVolume maps a 0 to 1 slider value onto the -80 to 0 range, writes it to the mixer and
 * saves it, so a later loadGameSettings call restores it.
 */
using UnityEngine;
using UnityEngine.Audio;
using IxroNix;

class MasterMixerManager : SingletonBehaviour<MasterMixerManager>
{
    public AudioMixerGroup pwnMixer;
    public AudioMixerGroup worldGlobalMixer;
    public AudioMixerGroup worldLocalMixer;
	public AudioMixerGroup weaponsMixer;
	public AudioMixerGroup meleeMixer;
	public AudioMixerGroup gunsMixer;
	public AudioMixerGroup grenadesMixer;
    public AudioMixerGroup musicMixer;
	public AudioMixerGroup voiceoverMixer;
    public AudioMixerGroup guiMixer;
    public AudioMixerGroup gamePlayMixer;
    public AudioMixerGroup gameInfoMixer;
    public AudioMixerGroup jumpMixer;
    public AudioMixerGroup jump_playerMixer;
	
	protected override void Init()
	{
        // Restores saved volumes first; loadGameSettings loads the asset itself, so it does not
        // depend on the fields set below.
        loadGameSettings();
		AudioMixerGroup _tempLoader = Resources.Load<AudioMixerGroup>("Prefabs/OCReduxMasterMixer");
		// An empty path makes FindMatchingGroups return every group in the mixer, nested ones
		// included.
		AudioMixerGroup[] _audioMixGroup = _tempLoader.audioMixer.FindMatchingGroups("");
		for(int i = 0; i < _audioMixGroup.Length; i++)
		{
            // Names match exactly and case-sensitively; if two groups share a name, the later one
            // in the array wins.
            if (_audioMixGroup[i].name == "Pwn")
            {
                pwnMixer = _audioMixGroup[i];
            }
            else if (_audioMixGroup[i].name == "World_global")
            {
                worldGlobalMixer = _audioMixGroup[i];
            }
            else if (_audioMixGroup[i].name == "World_local")
            {
                worldLocalMixer = _audioMixGroup[i];
            }
			else if (_audioMixGroup[i].name == "Weapons")
            {
                weaponsMixer = _audioMixGroup[i];
            }
			else if (_audioMixGroup[i].name == "Melee")
            {
                meleeMixer = _audioMixGroup[i];
            }
			else if (_audioMixGroup[i].name == "Guns")
            {
                gunsMixer = _audioMixGroup[i];
            }
			else if (_audioMixGroup[i].name == "Grenades")
            {
                grenadesMixer = _audioMixGroup[i];
            }
			else if (_audioMixGroup[i].name == "Music")
            {
                musicMixer = _audioMixGroup[i];
            }
			else if (_audioMixGroup[i].name == "VoiceOver")
            {
                voiceoverMixer = _audioMixGroup[i];
            }
			else if (_audioMixGroup[i].name == "GUI")
            {
                guiMixer = _audioMixGroup[i];
            }
            else if (_audioMixGroup[i].name == "jump")
            {
                jumpMixer = _audioMixGroup[i];
            }
            else if (_audioMixGroup[i].name == "jump_player")
            {
                jump_playerMixer = _audioMixGroup[i];
            }
			else if (_audioMixGroup[i].name == "Gameplay")
            {
                gamePlayMixer = _audioMixGroup[i];
            }
            else if (_audioMixGroup[i].name == "GameInfo")
            {
                gameInfoMixer = _audioMixGroup[i];
            }
        }

        base.Init();
    }

    public static void loadGameSettings()
    {
        AudioMixerGroup _tempLoader = Resources.Load<AudioMixerGroup>("Prefabs/OCReduxMasterMixer");
        // Each string is both the preference key and the mixer's exposed parameter name, so
        // renaming one side breaks the link.
        _tempLoader.audioMixer.SetFloat("Master_Volume", PlayerPrefsTG.GetFloat("Master_Volume"));
        _tempLoader.audioMixer.SetFloat("Gameplay_Volume", PlayerPrefsTG.GetFloat("Gameplay_Volume"));
        _tempLoader.audioMixer.SetFloat("Music_Volume", PlayerPrefsTG.GetFloat("Music_Volume"));
        _tempLoader.audioMixer.SetFloat("Voiceover_Volume", PlayerPrefsTG.GetFloat("Voiceover_Volume"));
    }

    public static void SetAudioVolume(AudioItem.AudioItemType type, float volume)
	{
		float volRemapMultiplier = 2.7182817f;
		// The power curve spends more of the slider on the quiet end. If Remap is linear, a volume
		// of 0.5 gives 1-0.5=0.5, 0.5^2.718≈0.152, 1-0.152=0.848, then -80+0.848*80≈-12.2; a
		// volume of 0 maps to -80 and a volume of 1 maps to 0.
		volume = MathTG.Remap(1-Mathf.Pow(1-volume, volRemapMultiplier), 0, 1, -80, 0);

        System.String _prefToChange = System.String.Empty;
        AudioMixerGroup _tempLoader = Resources.Load<AudioMixerGroup>("Prefabs/OCReduxMasterMixer");
        if (type == AudioItem.AudioItemType.Master)
        {
            _prefToChange = "Master_Volume";
            _tempLoader.audioMixer.SetFloat(_prefToChange, volume);
        }
        else if (type == AudioItem.AudioItemType.Gameplay)
        {
            _prefToChange = "Gameplay_Volume";
            _tempLoader.audioMixer.SetFloat(_prefToChange, volume);
        }
        else if (type == AudioItem.AudioItemType.Music)
        {
            _prefToChange = "Music_Volume";
            _tempLoader.audioMixer.SetFloat(_prefToChange, volume);
        }
        else if (type == AudioItem.AudioItemType.VoiceOver)
        {
            _prefToChange = "Voiceover_Volume";
            _tempLoader.audioMixer.SetFloat(_prefToChange, volume);
        }

        // The stored value is the remapped level, not the slider input, which is why
        // loadGameSettings passes it straight to SetFloat.
        PlayerPrefsTG.SetFloat(_prefToChange, volume);
	}
}
