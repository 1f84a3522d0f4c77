/*
 * Serializable pairing of a grenade type name with its icon texture.
 */
using System;
using UnityEngine;

[Serializable]
public class GrenadeTypeIcon
{
	public string name;
	public Texture2D icon;
}
