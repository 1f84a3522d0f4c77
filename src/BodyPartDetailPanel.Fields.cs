using UnityEngine;
using System;
using System.Linq;
using System.Text;
using Twitch;
using Twitch.DataContracts;
using Twitch.DataContracts.Profile;
using Quaternion = UnityEngine.Quaternion;
using MonoBehaviour = UnityEngine.MonoBehaviour;
using Vector3 = UnityEngine.Vector3;

public partial class BodyPartDetailPanel
{
	public int AvatarPartIndex;
	public string ID;
	public static string PrefabPath;
	public Texture Texture;
}
