/*
 * Serializable data pairing a buff name and id with its notification icon and colors.
 */
using System;
using UnityEngine;

[Serializable]
public partial class BuffResourceData
{
	public string BuffName;
	public int BuffId;
	public Texture2D NotificationIcon;
	public Color color;
	public Color colorGradient;
}
