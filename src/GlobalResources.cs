using System;
using Twitch.DataContracts;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

[AddComponentMenu( "Valvafen/Globals/Global Resources" )]
public partial class GlobalResources : MonoBehaviour
{
	[Serializable]
	public class MaterialsClass
	{
		public Material CharacterWithSilhouette;
		public Material DissolveEffect;
		public Material LoadingHiFiEffect;
		public Material WeaponShader;
		public Material WeaponWithSilhouette;
	}
	
	[Serializable]
	public partial class ChatColorsClass
	{
		public Color GetColorForChannel( ChatMessageChannel channel )
		{
			switch( channel )
			{
			case ChatMessageChannel.Team:
				return TeamChat;
			
			case ChatMessageChannel.Whisper:
				return Whisper;
			
			case ChatMessageChannel.Party:
				return Party;
			
			case ChatMessageChannel.Clan:
				return Clan;
			
			case ChatMessageChannel.SystemInfo:
				return SystemInfo;
			
			case ChatMessageChannel.SystemWarn:
				return SystemWarn;
			
			case ChatMessageChannel.AdminInfo:
				return AdminInfo;
			
			case ChatMessageChannel.AdminWarn:
				return AdminWarn;
			
			case ChatMessageChannel.RconResponse:
				return RConResponse;
			default:
				return FFAChat;
			}
		}
	}
	
	[Serializable]
	public class Awards
	{
	}
	
	
	public BuffResourceData GetBuffData( short buffId )
	{
			BuffResourceData temp;
			buffsById.TryGetValue(buffId, out temp);
			return temp;
	}

	public Texture2D GetGrenadeTypeIcon( String grenadeType )
	{
		foreach( var data in grenadeTypeIcons )
			if( data.name == grenadeType )
				return data.icon;
		
		return null;
	}

	public void Start()
	{
		throw new ApplicationException( "This behaviour should NOT be in the scene" );
	}
	public static GlobalResources GetGlobalResources()
	{
		if (singleton == null)
		{
			prefab = (GameObject)ResourceBundle.Load("Prefabs/_GlobalResources");
			singleton = prefab.GetComponent<GlobalResources>();

			singleton.Init ();
		}

		return singleton;
	}

	private void Init()
	{
		foreach( var data in Buffs )
		{
			if(data.BuffId != 0) {
				buffsById.Add((short)data.BuffId, data);
			}
		}
	}
}
