using Vector3 = UnityEngine.Vector3;
using Twitch;
using Twitch.Math;
using UnityEngine;
using ZALDATEC;

public partial class Player
{
	public PlayerBuffsManager Buffs;
	public int Health;
	public int FullHealth;
	public int Armor;
	public int ServerId;
	public string AccountName;
	public bool isVisible;
	/// <summary>
	/// Created empty; runtime materials listed here outlive their objects unless they are destroyed
	/// explicitly.
	/// </summary>
	public System.Collections.Generic.List<Material> MaterialsToDestroy = new System.Collections.Generic.List<Material>();
	public float pwnableUntill;
	public Transform SpineTransform;
}
